/*
 * Defines the DS9100 device type under its own DeviceTypeEnum member and the caption "DS9100". It
 * exposes the same seven section kinds as the other DS models through DS9100 subclasses.
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Devices
{
    public class Ds9100 : DeviceType
    {
        public Ds9100() : base(DeviceTypeEnum.OMSystemDs9100, "DS9100")
        {
        }

        /// <summary>
        /// This is an iterator that creates fresh sections on each enumeration, in the same
        /// workflow-to-display order the other DS models use, so UI and processing order stay
        /// consistent across models.
        /// </summary>
        public override IEnumerable<IConfigurationSection> Sections
        {
            get
            {
                yield return new Ds9100WorkflowConfigurationSection();

                yield return new Ds9100RecordingConfigurationSection();

                yield return new Ds9100SecurityConfigurationSection();

                yield return new Ds9100DeviceConfigurationSection();

                yield return new Ds9100KeywordsConfigurationSection();

                yield return new Ds9100ButtonsConfigurationSection();

                yield return new Ds9100DisplayConfigurationSection();
            }
        }
    }
}
