/*
 * Groups the small integration types: settings, validation switches, the workflow-with-validation
 * result and the recording and import-progress enums.
 */
namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public record XenonSettingsModel
    {
        public required bool IsXenonIntegrationEnabled { get; init; }
        public required string ApiBaseUrl { get; init; }
        public required string ClientId { get; init; }
        /// <summary>
        /// ClientSecret and IsClientSecretSetOnServer use set rather than init, so they can change
        /// after construction, unlike the other settings.
        /// </summary>
        public required string ClientSecret { get; set; }
        public required bool IsClientSecretSetOnServer { get; set; }
    }

    public class ValidateWorkflowOptions
    {
        public required bool ValidateXenonRelationship { get; init; }
        public string ValidateOnlyAuthorName { get; init; }
        public string ValidateOnlyReportTypeName { get; init; }
    }

    /// <summary>
    /// Positional record, so Workflow and Validation are init-only and compared by value.
    /// </summary>
    public record GetWorkflowResult(XenonWorkflowModel Workflow, XenonWorkflowValidationResult Validation);

    public enum XenonRecordingType
    {
        Recording = 1,
        Consultation = 2
    }


    /// <summary>
    /// Values rise numerically from no recording at 0 to a fully imported one at 3.
    /// </summary>
    public enum XenonJobImportProgress
    {
        RecordingNotCreated = 0,
        DraftRecordingCreatedWithoutAudio = 1,

        DraftRecordingCreatedWithAudio = 2,
        RecordingImportedSuccessfully = 3,
    }
}
