/*
 * Immutable record of one workflow validation finding: severity, a resource key with placeholder
 * values, and the keyword involved.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Record equality compares ResourcePlaceholders by array reference, not element contents;
    /// optional-item fields default to false and null.
    /// </summary>
    public record DeviceConfigurationWorkflowValidationResult(DeviceConfigurationWorkflowErrorSeverity Severity, string ResourceKey, string[] ResourcePlaceholders, KeywordType? KeywordType, string Keyword, bool IsOptionalItem = false, string OptionalItemName = null);
}
