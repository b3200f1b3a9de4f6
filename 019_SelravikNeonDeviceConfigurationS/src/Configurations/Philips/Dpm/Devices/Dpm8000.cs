/*
 * Describes the DPM8000 device type by pairing its enum value and the description "DPM8000" with
 * the seven DPM8000-specific configuration sections it exposes.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Devices
{
    using System.Collections.Generic;
    using Model;
    using Sections;

    public class Dpm8000 : DeviceType
    {
        public Dpm8000()
            : this("DPM8000")
        {
        }

        /// <summary>
        /// The public constructor fixes the description and passes it through this private one to
        /// the base.
        /// </summary>
        private Dpm8000(string description)
            : base(DeviceTypeEnum.PhilipsDpm8000, description)
        {
        }

        public override IEnumerable<IConfigurationSection> Sections
        {
            get
            {
                // Each enumeration creates fresh section objects in this fixed order, so
                // enumerating twice yields different instances.
                yield return new Dpm8000RecordingConfigurationSection();
                yield return new Dpm8000SecurityConfigurationSection();
                yield return new Dpm8000DeviceConfigurationSection();
                yield return new Dpm8000KeywordsConfigurationSection();
                yield return new Dpm8000ButtonsConfigurationSection();
                yield return new Dpm8000DisplayConfigurationSection();
                yield return new Dpm8000WorkflowConfigurationSection();
            }
        }
    }
}
