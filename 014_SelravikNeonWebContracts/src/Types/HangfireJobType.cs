/*
 * Numbers the five Hangfire background job kinds explicitly from 0 to 4.
 */
namespace Selravik.Neon.Web.Contracts.Types
{
    public enum HangfireJobType
    {
        Inventory = 0,
        DeviceConfigurationBaseData = 1,
        DeviceConfigurationWorkflow = 2,
        DeviceConfigurationChangesetCleanup = 3,
        OpenIddictCleanup = 4,
    }
}
