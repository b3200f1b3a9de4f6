/*
 * Tests the parts of the configuration tool. ConfigurationFileService reads and writes appSettings
 * entries in an .exe.config file and merges a backup file into it. ConfigurationFormController is
 * tested on its silent-install, close and save paths. CommandLineArgumentsService parsing and
 * ConnectionCheckService against a running server are also covered. Each test instance works in
 * its own temporary folder, created by the constructor and deleted recursively by Dispose.
 * WriteConfig writes the same add key/value layout that ReadSettings reads back. The controller is
 * driven through fakes that record what was shown, confirmed, closed, killed and run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Configuration.Services;
using Selravik.Neon.Client.Core.Settings;
using Xunit;
using ConfigurationModel = Selravik.Neon.Client.Configuration.Models.Configuration;

namespace Selravik.Neon.Client.Tests.Configuration
{
    public class ConfigurationToolTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format is 32 hex digits without hyphens, so test instances running at
        /// the same time never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cfgtool-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The config file follows the usual .NET naming, the executable name plus ".config", which
        /// gives "&lt;name&gt;.exe.config".
        /// </summary>
        private const string Exe = SettingsConstants.NeonConfigurationFileName + ".exe";
        private string ConfigFile => Path.Combine(_dir, Exe + ".config");
        private string BackupFile => Path.Combine(_dir, SettingsConstants.ConfigurationFileBackupName + ".exe.config");

        public ConfigurationToolTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Writes &lt;configuration&gt;&lt;appSettings&gt; with one add element per tuple, in the
        /// order given. The key-order assertion in the writing test depends on that order.
        /// </summary>
        private static void WriteConfig(string path, params (string key, string value)[] settings) =>
            new XDocument(new XElement("configuration", new XElement("appSettings",
                settings.Select(s => new XElement("add", new XAttribute("key", s.key), new XAttribute("value", s.value)))))).Save(path);

        /// <summary>
        /// ToDictionary throws on a repeated key, so reading back also checks that the writer never
        /// duplicates a key.
        /// </summary>
        private static Dictionary<string, string> ReadSettings(string path) =>
            XDocument.Load(path).Root!.Element("appSettings")!.Elements("add")
                .ToDictionary(e => (string)e.Attribute("key")!, e => (string)e.Attribute("value")!);

        /// <summary>
        /// A new service for each call, pointed at ConfigFile only. The first silent test relies on
        /// the service finding BackupFile beside it by its default name.
        /// </summary>
        private ConfigurationFileService FileService() => new() { ConfigurationFileName = ConfigFile };

        [Fact]
        public void SilentInstallMergesBackupSavesAndRestartsClientByItsExePath()
        {
            // ServerUrl, Culture and DisplayProcessWindowOnChangesOnly come from the backup and
            // override the config file. ApiKey and Other appear only in the config file and are
            // kept.
            WriteConfig(ConfigFile, ("ServerUrl", "http://old"), ("ApiKey", "old"), ("Other", "kept"));
            WriteConfig(BackupFile, ("ServerUrl", "http://127.0.0.1:5000"), ("Culture", "fr"), ("DisplayProcessWindowOnChangesOnly", "True"));
            var view = new FakeView();
            var control = new FakeApplicationControl();
            var cli = new FakeCommandLine { Silent = true, DoNotUpdateAfterUnlock = true };

            new ConfigurationFormController(view, FileService(), null!, cli, control).Execute(_ => throw new Exception("form shown"));

            Assert.False(File.Exists(BackupFile));
            var saved = ReadSettings(ConfigFile);
            Assert.Equal("http://127.0.0.1:5000", saved["ServerUrl"]);
            Assert.Equal(("old", "fr", "kept"), (saved["ApiKey"], saved["Culture"], saved["Other"]));
            // DoNotUpdateDevicesAfterSessionUnlock is in neither file. It becomes "True" only
            // through the command-line flag that FakeCommandLine ORs into the model.
            Assert.Equal(("True", "True"), (saved["DisplayProcessWindowOnChangesOnly"], saved["DoNotUpdateDevicesAfterSessionUnlock"]));
            Assert.Equal("http://127.0.0.1:5000", view.Shown!.ServerUrl);
            // The running client is killed by its folder first, and then started again by its full
            // executable path.
            Assert.Equal(new[] { "kill " + _dir, "run " + Path.Combine(_dir, Exe) }, control.Calls);
        }

        [Fact]
        public void SilentInstallWithSkipStartDoesNotTouchTheClient()
        {
            WriteConfig(ConfigFile, ("ServerUrl", "http://old"));
            var control = new FakeApplicationControl();
            new ConfigurationFormController(new FakeView(), FileService(), null!, new FakeCommandLine { Silent = true, SkipStart = true }, control)
                .Execute(_ => { });
            Assert.Empty(control.Calls);
        }

        [Fact]
        public void ReadingGivesNullsForMissingKeysOrFileAndTrueOnlyForTrue()
        {
            var missing = FileService().ReadConfigurationFile();
            Assert.Equal((null, null, null, false), (missing.ServerUrl, missing.ApiKey, missing.Culture, missing.DisplayProcessWindowOnChangesOnly));

            WriteConfig(ConfigFile, ("ApiKey", "k"), ("DisplayProcessWindowOnChangesOnly", "true"), ("DoNotUpdateDevicesAfterSessionUnlock", "True"));
            var read = FileService().ReadConfigurationFile();
            Assert.Equal(("k", (string?)null, false, true), (read.ApiKey, read.ServerUrl, read.DisplayProcessWindowOnChangesOnly, read.DoNotUpdateDevicesAfterSessionUnlock));
        }

        /// <summary>
        /// Existing keys keep their position. Keys missing from the file are appended in the order
        /// ApiKey, Culture, DoNotUpdateDevicesAfterSessionUnlock. Unrelated keys such as Other stay
        /// untouched.
        /// </summary>
        [Fact]
        public void WritingUpdatesKeysInPlaceAppendsMissingOnesAndKeepsOthers()
        {
            WriteConfig(ConfigFile, ("Other", "1"), ("ServerUrl", "http://old"), ("DisplayProcessWindowOnChangesOnly", "True"));
            FileService().WriteToFile(new ConfigurationModel { ServerUrl = "http://new", ApiKey = "k", Culture = "" });

            var keys = XDocument.Load(ConfigFile).Root!.Element("appSettings")!.Elements("add").Select(e => (string)e.Attribute("key")!).ToArray();
            Assert.Equal(new[] { "Other", "ServerUrl", "DisplayProcessWindowOnChangesOnly", "ApiKey", "Culture", "DoNotUpdateDevicesAfterSessionUnlock" }, keys);
            var read = FileService().ReadConfigurationFile();
            // DisplayProcessWindowOnChangesOnly was "True" in the file but reads false after the
            // write, because the written model held false. An empty Culture stays empty and does
            // not become null.
            Assert.Equal(("http://new", "k", "", false), (read.ServerUrl, read.ApiKey, read.Culture, read.DisplayProcessWindowOnChangesOnly));
        }

        /// <summary>
        /// BackupFileName can point anywhere. After the merge and delete, writes still go to
        /// ConfigFile and not to the backup path.
        /// </summary>
        [Fact]
        public void BackupGivenByPathIsMergedAndDeleted()
        {
            var backup = Path.Combine(_dir, "elsewhere.config");
            WriteConfig(ConfigFile, ("ApiKey", "old"));
            WriteConfig(backup, ("ApiKey", "fromBackup"));
            var service = FileService();
            service.BackupFileName = backup;

            Assert.True(service.BackupFileExists());
            service.CopyBackupConfigurationFileValuesToConfigurationFile();
            service.DeleteBackup();

            Assert.Equal("fromBackup", service.ReadConfigurationFile().ApiKey);
            Assert.False(File.Exists(backup));
            service.WriteToFile(new ConfigurationModel { ApiKey = "saved" });
            Assert.Equal("saved", service.ReadConfigurationFile().ApiKey);
        }

        /// <summary>
        /// The first close enters the same values as the file, DoNotUpdateDevicesAfterSessionUnlock
        /// included, so the form closes without asking. A changed ServerUrl asks, and Cancel keeps
        /// the form open. A null model means invalid entries, so the form neither asks nor closes.
        /// </summary>
        [Fact]
        public void ClosingAsksOnlyWhenValuesChangedAndStaysOpenOnCancel()
        {
            WriteConfig(ConfigFile, ("ServerUrl", "http://a"), ("ApiKey", "k"), ("DoNotUpdateDevicesAfterSessionUnlock", "True"));
            var view = new FakeView();
            new ConfigurationFormController(view, FileService(), null!, new FakeCommandLine(), new FakeApplicationControl()).Execute(v =>
            {
                view.Entered = new ConfigurationModel { ServerUrl = "http://a", ApiKey = "k", DoNotUpdateDevicesAfterSessionUnlock = true };
                view.RaiseClose();
                Assert.Equal((0, 1), (view.Confirms, view.Closes));

                view.Entered = new ConfigurationModel { ServerUrl = "http://b", ApiKey = "k", DoNotUpdateDevicesAfterSessionUnlock = true };
                view.ConfirmAnswer = DialogResult.Cancel;
                view.RaiseClose();
                Assert.Equal((1, 1), (view.Confirms, view.Closes));

                view.Entered = null; // invalid entries
                view.RaiseClose();
                Assert.Equal((1, 1), (view.Confirms, view.Closes));
            });
        }

        /// <summary>
        /// StartArgonDevice is false in FakeView, so saving writes the values and closes the form
        /// but makes no kill or run call.
        /// </summary>
        [Fact]
        public void SavingFromTheFormWritesEnteredValuesAndStartsClientOnlyWhenTicked()
        {
            WriteConfig(ConfigFile, ("ServerUrl", "http://old"));
            var view = new FakeView { Entered = new ConfigurationModel { ServerUrl = "http://a", ApiKey = "k", Culture = "de" } };
            var control = new FakeApplicationControl();
            new ConfigurationFormController(view, FileService(), null!, new FakeCommandLine(), control).Execute(_ => view.RaiseSave());

            var saved = ReadSettings(ConfigFile);
            Assert.Equal(("http://a", "k", "de"), (saved["ServerUrl"], saved["ApiKey"], saved["Culture"]));
            Assert.Empty(control.Calls);
            Assert.Equal(1, view.Closes);
        }

        /// <summary>
        /// "--msi-option" is unknown and ignored. The bounds come from the four positions: width
        /// 812 − 100 = 712 and height 500 − 50 = 450.
        /// </summary>
        [Fact]
        public void CommandLineIsParsedIgnoringUnknownArguments()
        {
            var service = new CommandLineArgumentsService();
            var parsed = service.ParseMsiExecArguments(new[] { "tool.exe", "--configuration-file", "c.config", "--backup-configuration-file", "b.config",
                "--locale", "fr", "--silent", "--skipstartargondevice", "--msi-option", "--do-not-update-devices-after-session-unlock",
                "--window-position-left", "100", "--window-position-top", "50", "--window-position-right", "812", "--window-position-bottom", "500" });

            Assert.Equal(("c.config", "b.config", "fr"), (parsed.ConfigurationFile, parsed.BackupConfigurationFile, parsed.Locale));
            Assert.True(parsed.IsSilent && parsed.SkipStartArgonDevice && parsed.DoNotUpdateDevicesAfterSessionUnlock);
            Assert.False(parsed.DisplayProcessWindowOnChangesOnly);
            Assert.Equal(new Rectangle(100, 50, 712, 450), parsed.WindowBounds);

            // With only one of the four positions given there are no bounds. An empty argument
            // array parses without error and is not silent.
            Assert.Null(service.ParseMsiExecArguments(new[] { "tool.exe", "--window-position-left", "1" }).WindowBounds);
            Assert.False(service.ParseMsiExecArguments(Array.Empty<string>()).IsSilent);
        }

        /// <summary>
        /// ParseMsiExecArguments throws, so the controller tests would fail if the controller
        /// parsed arguments itself instead of using the other members.
        /// </summary>
        private class FakeCommandLine : ICommandLineArgumentsService
        {
            public bool Silent, SkipStart, DoNotUpdateAfterUnlock;

            /// <summary>
            /// The override is an OR, so the flag can only turn the setting on and never clears a
            /// value already true.
            /// </summary>
            public void ApplyCommandLineOverridesToConfiguration(ConfigurationModel configuration) =>
                configuration.DoNotUpdateDevicesAfterSessionUnlock |= DoNotUpdateAfterUnlock;
            public bool IsSilentInstall() => Silent;
            public Rectangle? GetWindowBounds() => null;
            public CommandLineArguments ParseMsiExecArguments(string[] args) => throw new NotSupportedException();
            public bool SkipStartArgonDevice() => SkipStart;
            public bool GetDoNotUpdateDevicesAfterSessionUnlock() => DoNotUpdateAfterUnlock;
            public bool GetDisplayProcessWindowOnChangesOnly() => false;
        }

        /// <summary>
        /// Calls are logged as "kill …" and "run …" strings, so their order and arguments can be
        /// compared in one assertion.
        /// </summary>
        private class FakeApplicationControl : IApplicationControlService
        {
            public readonly List<string> Calls = new();
            public void RunNeonClientWithoutAdministrativePrivileges(string exeName) => Calls.Add("run " + exeName);
            public void KillRunningNeonClient(string neonClientDirectory) => Calls.Add("kill " + neonClientDirectory);
        }

        private class FakeView : IConfigurationFormView
        {
            /// <summary>
            /// Shown holds the model last given to UpdateView. Entered is what GetModel returns,
            /// and null stands for invalid entries.
            /// </summary>
            public ConfigurationModel? Shown, Entered;
            /// <summary>
            /// Defaults to OK so a confirmation proceeds unless a test sets Cancel.
            /// </summary>
            public DialogResult ConfirmAnswer = DialogResult.OK;
            public int Confirms, Closes;

            public event EventHandler? OnSave;
            public event EventHandler? OnClose;
            public event EventHandler? OnCheckConnection;
            public void RaiseSave() => OnSave?.Invoke(this, EventArgs.Empty);
            public void RaiseClose() => OnClose?.Invoke(this, EventArgs.Empty);
            public bool IsBusy { set { } }
            public void Close() => Closes++;
            public bool StartArgonDevice => false;
            public void UpdateView(ConfigurationModel configuration, bool skipStartArgonDevice) => Shown = configuration;
            public ConfigurationModel? GetModel() => Entered;
            public void SetBounds(Rectangle windowBounds) { }
            public DialogResult ShowConfirmDialog(string text) { Confirms++; return ConfirmAnswer; }
            public void ShowMessageBox(string text, bool isWarning) { }
        }
    }
}

namespace Selravik.Neon.Client.Tests.Configuration
{
    /// <summary>
    /// Runs ConnectionCheckService against a real server process. The right key succeeds with a
    /// null message, while a wrong key and an unreachable address both fail with a non-empty
    /// message.
    /// </summary>
    public class ConnectionCheckTests
    {
        private static System.Threading.Tasks.Task<(bool success, string? errorMessage)> Check(string url, string apiKey)
        {
            // As Program joins it: the 016 web client factory reads URL and key from the settings manager.
            var settingsManager = new ConnectionCheckSettingsManager();
            // The settings manager is registered as ISettingsManager, so services resolved from
            // the container see the URL and key that the check puts into it.
            var services = new System.ComponentModel.Design.ServiceContainer();
            services.AddService(typeof(ISettingsManager), settingsManager);
            return new ConnectionCheckService(settingsManager, services).CheckConnectionAsync(new ConfigurationModel { ServerUrl = url, ApiKey = apiKey });
        }

        [Fact]
        public async System.Threading.Tasks.Task ChecksUrlAndApiKeyAgainstTheServer()
        {
            // The using block disposes the server before the unreachable-address check runs.
            using (var server = new Core.NeonServerProcess())
            {
                Assert.Equal((true, (string?)null), await Check(server.Url, Core.NeonServerProcess.ApiKey));

                var (success, message) = await Check(server.Url, "wrong-key");
                Assert.False(success);
                Assert.False(string.IsNullOrEmpty(message));
            }

            // An address where the test runs no server must give a failed result with a message,
            // not an exception.
            var (closedSuccess, closedMessage) = await Check("http://127.0.0.1:1", "key");
            Assert.False(closedSuccess);
            Assert.False(string.IsNullOrEmpty(closedMessage));
        }
    }
}
