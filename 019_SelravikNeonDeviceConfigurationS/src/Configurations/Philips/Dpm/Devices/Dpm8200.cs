/*
 * Describes the DPM8200 device type by pairing its enum value and description with the
 * configuration sections it exposes.
 */
using System.Collections.Generic;

using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Devices
{
    public class Dpm8200 : DeviceType
    {
        /// <summary>
        /// Outside code can only use this constructor, which fixes the description at "DPM8200"
        /// before the base receives the enum value.
        /// </summary>
        public Dpm8200()
            : this("DPM8200")
        {
        }

        private Dpm8200(string description)
            : base(DeviceTypeEnum.PhilipsDpm8200, description)
        {
        }

        public override IEnumerable<IConfigurationSection> Sections
        {
            get
            {
                // Sections are yielded lazily in this fixed order, and each enumeration creates
                // new section instances.
                yield return new Dpm8200RecordingConfigurationSection();
                yield return new Dpm8200SecurityConfigurationSection();
                yield return new Dpm8200DeviceConfigurationSection();
                yield return new Dpm8200KeywordsConfigurationSection();
                yield return new Dpm8200ButtonsConfigurationSection();
                yield return new Dpm8200DisplayConfigurationSection();
                yield return new Dpm8200WorkflowConfigurationSection();
            }
        }
    }
}
