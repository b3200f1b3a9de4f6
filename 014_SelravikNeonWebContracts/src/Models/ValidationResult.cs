/*
 * Wraps an outcome as a validity flag plus either an error or a result, and the two static
 * factories each set one of these and leave the other at its default.
 */
using Selravik.Neon.Web.Contracts.Errors;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class ValidationResult<T>
    {
        public bool IsValid { get; set; }
        public ErrorType Error { get; set; }
        public T Result { get; set; }

        /// <summary>
        /// Result stays default(T), which is null for reference types, so callers should check
        /// IsValid before reading it.
        /// </summary>
        public static ValidationResult<T> Failure(ErrorType error)
            => new ValidationResult<T> { IsValid = false, Error = error };

        public static ValidationResult<T> Success(T result)
            => new ValidationResult<T> { IsValid = true, Result = result };
    }
}
