/*
 * Carries the outcome of a validation check, with an error message and its format arguments.
 */
namespace Selravik.Core.Contracts.Models;

public class ValidationResult
{
    public ValidationResult(bool isValid, string errorMessage, params object[] args)
    {
        IsValid = isValid;
        ErrorMessage = errorMessage;
        Args = args;
    }

    public bool IsValid { get; set; }
    public string ErrorMessage { get; set; }
    public object[] Args { get; set; }

    /// <summary>
    /// On failure the arguments stay in Args so callers can format ErrorMessage later.
    /// </summary>
    public static ValidationResult Failed(string errorMessage, params object[] args)
    {
        return new ValidationResult(false, errorMessage, args);
    }

    public static ValidationResult Success()
    {
        // Success has an empty message and an empty Args array, because params with no arguments
        // gives a zero-length array.
        return new ValidationResult(true, "");
    }
}
