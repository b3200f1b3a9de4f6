/*
 * Defines the DS9000 device type by passing its DeviceTypeEnum member and the caption "DS9000" to
 * DeviceType, and lists the configuration sections that apply to it.
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Devices
{
    public class Ds9000 : DeviceType
    {
        public Ds9000() : base(DeviceTypeEnum.OlympusDs9000, "DS9000")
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
                yield return new Ds9000WorkflowConfigurationSection();

                yield return new Ds9000RecordingConfigurationSection();

                yield return new Ds9000SecurityConfigurationSection();

                yield return new Ds9000DeviceConfigurationSection();

                yield return new Ds9000KeywordsConfigurationSection();

                yield return new Ds9000ButtonsConfigurationSection();

                yield return new Ds9000DisplayConfigurationSection();
            }
        }
    }
}
