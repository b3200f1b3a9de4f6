/*
 * Wraps one lazily created NLog logger named "Neon" behind the client's ILogger. Construction
 * registers a "localDate" layout renderer. When a debugger is attached, it also opens every
 * configured rule to all levels. Each Log call builds an NLog event stamped in UTC and captures
 * the current stack. It then skips the leading frames that belong to this wrapper,
 * LoggerExtensions, NLog, the core library or System.Diagnostics, so call-site layouts name the
 * real caller. It also exposes level checks and the resolved path of the "logfile" target.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using NLog;
using NLog.Config;
using NLog.Targets;
using Selravik.Neon.Client.Core.Logger;
using ILogger = Selravik.Neon.Client.Core.Logger.ILogger;
using LogLevel = NLog.LogLevel;

namespace Selravik.Neon.Client.Logger;

public class NeonLogger : ILogger
{
	/// <summary>
	/// Frames of these types are skipped. Matching compares full names, ignoring case.
	/// </summary>
	private static readonly IEnumerable<string> s_skipTypes = new string[2]
	{
		typeof(NeonLogger).FullName,
		typeof(LoggerExtensions).FullName
	};

	/// <summary>
	/// Frames whose declaring type lives in NLog, in the assembly holding string, or in the one
	/// holding Debug are skipped.
	/// </summary>
	private static readonly IEnumerable<Assembly> s_skipAssemblies = new Assembly[3]
	{
		typeof(global::NLog.Logger).Assembly,
		typeof(string).Assembly,
		typeof(Debug).Assembly
	};

	private readonly global::NLog.Logger _logger;

	private static ILogger _neonLogger;

	/// <summary>
	/// Built on first access. Later accesses return the stored instance.
	/// </summary>
	public static ILogger Instance => _neonLogger ?? (_neonLogger = new NeonLogger("Neon"));

	private NeonLogger(string name)
	{
		LogManager.Setup().SetupExtensions(delegate(ISetupExtensionsBuilder x)
		{
			// Renders local time with four fractional digits, unlike the event TimeStamp, which
			// Log sets in UTC.
			x.RegisterLayoutRenderer("localDate", (LogEventInfo _) => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff"));
		});
		_logger = LogManager.GetLogger(name);
		TryEnableDebugLogging();
	}

	private static void TryEnableDebugLogging()
	{
		if (Debugger.IsAttached)
		{
			foreach (LoggingRule loggingRule in LogManager.Configuration.LoggingRules)
			{
				// Enabling Trace through Fatal opens the rule to every level.
				loggingRule.EnableLoggingForLevels(LogLevel.Trace, LogLevel.Fatal);
			}
			// Required so loggers that already exist, including the one fetched just before this
			// method runs, pick up the changed rules.
			LogManager.ReconfigExistingLoggers();
		}
	}

	public void Log(Selravik.Neon.Client.Core.Logger.LogLevel logMessageType, Exception exception, string formattableMessage, params object[] formatArgs)
	{
		LogEventInfo logEventInfo = new LogEventInfo
		{
			Message = formattableMessage,
			Exception = exception,
			Parameters = formatArgs,
			Level = ConvertLogLevel(logMessageType),
			LoggerName = _logger.Name,
			TimeStamp = DateTime.UtcNow
		};
		// Captures from frame 0 with file info, so the trace starts inside Log itself.
		// FindCallingMethodOnStackTrace then trims the wrapper frames.
		StackTrace stackTrace = new StackTrace(0, fNeedFileInfo: true);
		int skipFrameCount = FindCallingMethodOnStackTrace(stackTrace);
		logEventInfo.SetStackTrace(stackTrace, skipFrameCount);
		// Passes this type as the wrapper type of the Log(Type, LogEventInfo) call.
		_logger.Log(GetType(), logEventInfo);
	}

	public bool IsTraceEnabled => _logger.IsTraceEnabled;

	public bool IsDebugEnabled => _logger.IsDebugEnabled;

	public bool IsInfoEnabled => _logger.IsInfoEnabled;

	public bool IsWarnEnabled => _logger.IsWarnEnabled;

	public bool IsErrorEnabled => _logger.IsErrorEnabled;

	public bool IsFatalEnabled => _logger.IsFatalEnabled;

	/// <summary>
	/// The file of the target "logfile" in NLog.config, as it is named for an event written now.
	/// </summary>
	public string GetCurrentLogFileName()
	{
		var fileTarget = LogManager.Configuration?.FindTargetByName<FileTarget>("logfile");
		// Renders the file name layout for an event stamped now, so date-based names resolve to
		// the current file. Returns null when there is no configuration or no such target. A
		// relative result is made absolute against the current directory.
		return fileTarget == null ? null : System.IO.Path.GetFullPath(fileTarget.FileName.Render(new LogEventInfo { TimeStamp = DateTime.Now }));
	}

	/// <summary>
	/// Walks frames from the top. Each skipped frame sets the count to its index plus one, and the
	/// first unskipped frame after a skipped one stops the walk. Example: [NeonLogger.Log,
	/// LoggerExtensions.Info, Caller.Run] gives counts 1 and 2, then stops at Caller.Run and
	/// returns 2.
	/// </summary>
	private static int FindCallingMethodOnStackTrace(StackTrace stackTrace)
	{
		int skipFrameCount = 0;
		for (int i = 0; i < stackTrace.FrameCount; i++)
		{
			StackFrame frame = stackTrace.GetFrame(i);
			MethodBase method = frame.GetMethod();
			Assembly assembly = null;
			// A method without a declaring type leaves the assembly null. No skipped-assembly
			// entry is null, so such a frame only counts if its type matches by name.
			if (method.DeclaringType != null)
			{
				assembly = method.DeclaringType.Assembly;
			}
			if (SkipAssembly(assembly) || (method.DeclaringType != null && s_skipTypes.Any((string s) => s.Equals(method.DeclaringType.FullName, StringComparison.OrdinalIgnoreCase))))
			{
				skipFrameCount = i + 1;
			}
			else if (skipFrameCount != 0)
			{
				break;
			}
		}
		return skipFrameCount;
	}

	private static bool SkipAssembly(Assembly assembly)
	{
		return s_skipAssemblies.Any((Assembly skippedAssembly) => skippedAssembly == assembly);
	}

	private static LogLevel ConvertLogLevel(Selravik.Neon.Client.Core.Logger.LogLevel logLevel)
	{
		switch (logLevel)
		{
			case Selravik.Neon.Client.Core.Logger.LogLevel.Trace:
				return LogLevel.Trace;
			case Selravik.Neon.Client.Core.Logger.LogLevel.Debug:
				return LogLevel.Debug;
			case Selravik.Neon.Client.Core.Logger.LogLevel.Info:
				return LogLevel.Info;
			case Selravik.Neon.Client.Core.Logger.LogLevel.Warning:
				return LogLevel.Warn;
			case Selravik.Neon.Client.Core.Logger.LogLevel.Error:
				return LogLevel.Error;
			case Selravik.Neon.Client.Core.Logger.LogLevel.Fatal:
				return LogLevel.Fatal;
			default:
				// Any value outside the six mapped levels throws.
				throw new ArgumentOutOfRangeException("logLevel");
		}
	}
}
