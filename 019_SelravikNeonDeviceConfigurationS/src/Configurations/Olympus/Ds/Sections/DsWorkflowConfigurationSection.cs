/*
 * Declares the workflow section for the DS models under SectionEnum.Workflow with the caption key
 * "WORKFLOW_SECTION".
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public abstract class DsWorkflowConfigurationSection : ConfigurationSection
    {
        protected DsWorkflowConfigurationSection()
            : base(SectionEnum.Workflow, "WORKFLOW_SECTION")
        {
        }

        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                // yield break produces an empty sequence, so this section exposes no entries.
                yield break;
            }
        }
    }
}
