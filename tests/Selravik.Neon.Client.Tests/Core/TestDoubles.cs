/*
 * Shared test helpers: a logger that records formatted lines, dictionary-backed settings, path
 * helpers for the repository root and temporary folders, and a wrapper that runs the server stub
 * as a separate process. NeonServerProcess finds the built stub, picks a free loopback port and
 * starts the stub with command-line overrides. It waits until the port accepts connections, then
 * hands out settings and WebClient instances that point at it. Dispose kills the process if it is
 * still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Web;

namespace Selravik.Neon.Client.Tests.Core
{
    internal class TestLogger : ILogger
    {
        public List<string> Messages { get; } = new List<string>();
        /// <summary>
        /// Message args are not applied, so placeholders stay in the recorded text; tests match on
        /// the raw message.
        /// </summary>
        public void Log(LogLevel level, Exception exception, string message, params object[] args) => Messages.Add($"{level}: {message} {exception?.Message}");
        /// <summary>
        /// Every level reports as enabled, so no call is skipped by a level check.
        /// </summary>
        public bool IsTraceEnabled => true;
        public bool IsDebugEnabled => true;
        public bool IsInfoEnabled => true;
        public bool IsWarnEnabled => true;
        public bool IsErrorEnabled => true;
        public bool IsFatalEnabled => true;
        public string GetCurrentLogFileName() => null;
    }

    /// <summary>The exe.config values of the client; a missing key reads as null.</summary>
    internal class TestSettings : ISettingsManager
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
        /// <summary>
        /// A missing key returns default(T); a stored value of a different type throws
        /// InvalidCastException.
        /// </summary>
        public T GetSetting<T>(string keyName) => Values.TryGetValue(keyName, out var value) ? (T)value : default;
    }

    internal static class TestPaths
    {
        public static string RepositoryRoot
        {
            get
            {
                // The environment variable, if set, replaces the build output folder as the
                // starting point. The search then climbs parent folders until one contains
                // Backend.sln.
                var dir = new DirectoryInfo(Environment.GetEnvironmentVariable("NEON_REPOSITORY_ROOT") ?? AppDomain.CurrentDomain.BaseDirectory);
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Backend.sln")))
                    dir = dir.Parent;
                // Reaching the file-system root without finding the solution throws.
                return dir?.FullName ?? throw new InvalidOperationException("repository root not found");
            }
        }

        public static string NewTempDirectory()
        {
            // A new GUID in "N" format gives a unique folder name on each call. These helpers
            // never delete the folders.
            var path = Path.Combine(Path.GetTempPath(), "neon-client-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>
    /// A Neon server stand-in (stubs/NeonServer, built beside the tests) run as its own process on a
    /// free port of 127.0.0.1, seeded with command-line overrides.
    /// </summary>
    internal sealed class NeonServerProcess : IDisposable
    {
        public const string ApiKey = "test-api-key";
        private readonly Process _process;

        public NeonServerProcess(params string[] settings)
        {
            // Looks for a Release and a Debug build of the stub and takes the most recently
            // written one; it throws if neither exists.
            var dll = new[] { "Release", "Debug" }
                .Select(c => Path.Combine(TestPaths.RepositoryRoot, "stubs", "NeonServer", "bin", c, "net10.0", "NeonServer.dll"))
                .Where(File.Exists).OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault()
                ?? throw new InvalidOperationException("build stubs/NeonServer first");
            // a server that does not listen in time or exits first (its port taken meanwhile) is killed and started
            // again on another port, three times at most, so no server outlives a failed test
            for (var attempt = 1; ; attempt++)
            {
                // Port 0 lets the OS pick a free port. The listener is stopped so the stub can
                // bind the port, which leaves a window in which another process could take it.
                var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Url = $"http://127.0.0.1:{Port}";
                // Each setting becomes a quoted override, so "DeviceLicenses=0" is passed as
                // "--NeonServer:DeviceLicenses=0".
                var arguments = $"\"{dll}\" --urls {Url} --NeonServer:ApiKey={ApiKey} " + string.Join(" ", settings.Select(s => "\"--NeonServer:" + s + "\""));
                _process = Process.Start(new ProcessStartInfo("dotnet", arguments)
                {
                    WorkingDirectory = Path.GetDirectoryName(dll),
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                });
                // The redirected output and error streams are drained in the background, so a full
                // pipe cannot block the stub.
                _process.OutputDataReceived += (_, _) => { };
                _process.ErrorDataReceived += (_, _) => { };
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();
                var started = Stopwatch.StartNew();
                // Polls every 100 ms until a connection succeeds, the process exits or two minutes
                // pass.
                while (!_process.HasExited && started.Elapsed < TimeSpan.FromMinutes(2))
                {
                    try
                    {
                        // The first successful connection returns from the constructor and leaves
                        // the process running.
                        using (var client = new TcpClient("127.0.0.1", Port)) return;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
                // Kills the failed process before the next attempt. After the third attempt the
                // constructor throws instead.
                Dispose();
                if (attempt == 3) throw new InvalidOperationException($"the Neon server stand-in did not listen on {Url}");
            }
        }

        public int Port { get; }
        public string Url { get; }

        /// <summary>
        /// Each call returns a new settings object, so a test can change its copy without affecting
        /// others.
        /// </summary>
        public TestSettings Settings(string apiKey = ApiKey)
        {
            var settings = new TestSettings();
            settings.Values[SettingsKey.ServerUrl] = Url;
            settings.Values[SettingsKey.ApiKey] = apiKey;
            return settings;
        }

        /// <summary>
        /// The mode delegate always returns the mode fixed at creation.
        /// </summary>
        public WebClient CreateWebClient(ISettingsManager settings, ApiKeyEncryptionMode mode = ApiKeyEncryptionMode.AcceptEncryptedOrDecryptedApiKey)
            => new WebClient(new HttpClientHandler(), settings, new TestLogger(),
                new ApiKeyEncryptionService(new DeviceScopedEncryptionService()), () => mode);

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.Dispose();
        }
    }
}
