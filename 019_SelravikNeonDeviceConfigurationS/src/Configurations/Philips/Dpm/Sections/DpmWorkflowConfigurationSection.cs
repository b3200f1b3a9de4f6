/*
 * Provides the workflow section base for DPM devices, which declares the Workflow section but
 * supplies no configuration entries.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
    using System.Collections.Generic;
    using Model;

    public abstract class DpmWorkflowConfigurationSection : ConfigurationSection
    {
        protected DpmWorkflowConfigurationSection()
            : base(SectionEnum.Workflow, "WORKFLOW_SECTION")
        {
        }

        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                // Returns an empty sequence, so callers get no workflow entries to read or write.
                yield break;
            }
        }
    }
}
