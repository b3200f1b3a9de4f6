/*
 * Turns job-import error codes into log text and decides which errors reach the user interface.
 * The generic overload applies that decision to a whole validation result.
 */
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Extensions;

public static class ErrorTypeExtensions
{
    public static string ToLogMessage(this ErrorType errorType)
    {
        // Four job-import errors get a fixed "Skip job import." sentence. Any other value falls
        // back to the enum member's name.
        return errorType switch
        {
            ErrorType.NetworkCommunicationError => "Skip job import. Network communication error.",
            ErrorType.JobImportLicenseNotAvailable => "Skip job import. Job import license is not available.",
            ErrorType.JobImportDisabled => "Skip job import. Job import is disabled.",
            ErrorType.JobImportDirectoryNotAvailable => "Skip job import. Job import directory is not available.",
            _ => errorType.ToString()
        };
    }

    public static bool ShouldErrorBeShownInUserInterface(this ErrorType errorType)
    {
        return errorType switch
        {
            ErrorType.JobImportDirectoryNotAvailable => true,
            _ => false
        };
    }

    public static bool ShouldErrorBeShownInUserInterface<T>(this ValidationResult<T> validationResult)
    {
        // A valid result is never shown, whatever its Error holds. Only an invalid result whose
        // error is JobImportDirectoryNotAvailable returns true.
        return !validationResult.IsValid
            && ShouldErrorBeShownInUserInterface(validationResult.Error);
    }
}
