// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Severity of a problem found during the configuration workflow.
    /// </summary>
    public enum DeviceConfigurationWorkflowErrorSeverity
    {
        Warning = 0,
        Error = 1,
    }
}
