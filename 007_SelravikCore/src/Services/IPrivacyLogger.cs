using System;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Services;

/// <summary>
/// Represents a logger interface that supports both standard logging and privacy-safe parameterized logging.
/// </summary>
public interface IPrivacyLogger : ILogger
{

    /// <summary>
    /// Collects information that could be potentially very detailed and sensitive.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// </summary>
    void LogSensitiveTrace(string message, string sensitiveMessage);

    /// <summary>
    /// Collects information that could be potentially detailed and a bit sensitive
    /// and might be helpful in debugging event sequences.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// </summary>
    void LogSensitiveDebug(string message, string sensitiveMessage);

    /// <summary>
    /// Collects events that can be important and provide insight about sequences that occur as part of business logic.
    /// It is not common for this information type to collect customer names, avatar URIs, or other potentially sensitive values.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// </summary>
    void LogSensitiveInformation(string message, string sensitiveMessage);

    /// <summary>
    /// Collects events that can be important and provide insight about sequences that occur as part of business logic.
    /// It is not common for this information type to collect customer names, avatar URIs, or other potentially sensitive values.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// </summary>
    void LogSensitiveInformation(Exception exception, string message, string sensitiveMessage);

    /// <summary>
    /// Collects events that are not breaking the main flow but might still be important.
    /// It is not common for this information type to collect customer names, avatar URIs, or other potentially sensitive values.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// </summary>
    void LogSensitiveWarning(string message, string sensitiveMessage);

    /// <summary>
    /// Collects events that are not breaking the main flow but might still be important.
    /// It is not common for this information type to collect customer names, avatar URIs, or other potentially sensitive values.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// </summary>
    void LogSensitiveWarning(Exception exception, string message, string sensitiveMessage);

    /// <summary>
    /// Collects events that are breaking the flow and that need to be fixed.
    /// It is not common for this information type to collect customer names, avatar URIs, or other potentially sensitive values.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// NOTE: Might trigger calls to our core APIs for troubleshooting purposes and therefore should be used sparingly.
    /// </summary>
    void LogSensitiveError(string message, string sensitiveMessage);
    
    /// <summary>
    /// Collects events that are breaking the flow and that need to be fixed.
    /// It is not common for this information type to collect customer names, avatar URIs, or other potentially sensitive values.
    /// Configurations might be configured to ignore and not collect this if special pppData collections are not present.
    /// NOTE: Might trigger calls to our core APIs for troubleshooting purposes and therefore should be used sparingly.
    /// </summary>
    void LogSensitiveError(Exception exception, string message, string sensitiveMessage);
}

/// <summary>
/// The privacy logger of one category, injected like ILogger&lt;T&gt;.
/// </summary>
public interface IPrivacyLogger<out TCategoryName> : IPrivacyLogger, ILogger<TCategoryName>
{
}
