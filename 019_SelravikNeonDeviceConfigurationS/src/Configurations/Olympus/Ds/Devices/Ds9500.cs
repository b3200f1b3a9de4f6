/*
 * Defines the DS9500 device type by passing its DeviceTypeEnum member and the caption "DS9500" to
 * DeviceType, and lists the configuration sections that apply to it.
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Devices
{
    public class Ds9500 : DeviceType
    {
        public Ds9500() : base(DeviceTypeEnum.OlympusDs9500, "DS9500")
        {
        }

        /// <summary>
        /// This is an iterator, so every enumeration builds new section objects, yielded in a fixed
        /// order from workflow through display; callers never share section instances between
        /// enumerations.
        /// </summary>
        public override IEnumerable<IConfigurationSection> Sections
        {
            get
            {
                yield return new Ds9500WorkflowConfigurationSection();

                yield return new Ds9500RecordingConfigurationSection();

                yield return new Ds9500SecurityConfigurationSection();

                yield return new Ds9500DeviceConfigurationSection();

                yield return new Ds9500KeywordsConfigurationSection();

                yield return new Ds9500ButtonsConfigurationSection();

                yield return new Ds9500DisplayConfigurationSection();
            }
        }
    }
}
