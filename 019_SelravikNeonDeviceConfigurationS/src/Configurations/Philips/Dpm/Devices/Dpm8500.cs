/*
 * Describes the DPM8500 device type by pairing its enum value and the description "DPM8500" with
 * its seven DPM8500-specific configuration sections.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Devices
{
    using System.Collections.Generic;
    using Model;
    using Sections;

    public class Dpm8500 : DeviceType
    {
        public Dpm8500()
            : base(DeviceTypeEnum.PhilipsDpm8500, "DPM8500")
        {
        }

        public override IEnumerable<IConfigurationSection> Sections
        {
            get
            {
                // Each enumeration creates new section objects in this order, matching the section
                // order used by the DPM8000.
                yield return new Dpm8500RecordingConfigurationSection();
                yield return new Dpm8500SecurityConfigurationSection();
                yield return new Dpm8500DeviceConfigurationSection();
                yield return new Dpm8500KeywordsConfigurationSection();
                yield return new Dpm8500ButtonsConfigurationSection();
                yield return new Dpm8500DisplayConfigurationSection();
                yield return new Dpm8500WorkflowConfigurationSection();
            }
        }
    }
}
