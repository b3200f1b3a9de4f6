/*
 * Adds no behaviour of its own to ServiceException and keeps its enum constraint on error types.
 */
namespace Selravik.Core.Contracts.Error;

public class ValidationServiceException<TErrorType>
    : ServiceException<TErrorType> where TErrorType : Enum
{
    /// <summary>
    /// Both constructors pass the error type, any inner exception and the format arguments to the
    /// base unchanged.
    /// </summary>
    public ValidationServiceException(TErrorType errorType, params object[] args)
        : base(errorType, args) { }

    public ValidationServiceException(TErrorType errorType, Exception exception, params object[] args)
        : base(errorType, exception, args) { }
}
