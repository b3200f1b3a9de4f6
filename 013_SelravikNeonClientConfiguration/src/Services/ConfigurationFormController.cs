/*
 * Runs one configuration session. It prepares the form from the config file, the optional backup
 * and the command line, then either saves silently or shows the form and reacts to its events.
 * Save writes the file, removes the backup and can restart the client process. Close asks for
 * confirmation when the form differs from the loaded values, and check connection tests the
 * entered values while the form is busy. The local handlers capture the loaded configuration as
 * the baseline for detecting changes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services
{
    public class ConfigurationFormController : IConfigurationFormController
    {
        private readonly IConfigurationFormView _configurationFormView;
        private readonly IConfigurationFileService _configurationFileService;
        private readonly IConnectionCheckService _connectionCheckService;
        private readonly ICommandLineArgumentsService _commandLineArgumentsService;
        private readonly IApplicationControlService _applicationControlService;

        public ConfigurationFormController(
            IConfigurationFormView configurationFormView,
            IConfigurationFileService configurationFileService,
            IConnectionCheckService connectionCheckService,
            ICommandLineArgumentsService commandLineArgumentsService,
            IApplicationControlService applicationControlService)
        {
            _configurationFormView = configurationFormView;
            _configurationFileService = configurationFileService;
            _connectionCheckService = connectionCheckService;
            _commandLineArgumentsService = commandLineArgumentsService;
            _applicationControlService = applicationControlService;
        }

        public void Execute(Action<IConfigurationFormView> showFormAction)
        {
            var model = Initialize();

            _configurationFormView.OnClose += CloseClick;
            _configurationFormView.OnSave += SaveClick;
            _configurationFormView.OnCheckConnection += CheckConnectionClick;

            // The handlers stay attached only while showFormAction runs, so that call must keep
            // the form open until it closes. The finally block detaches them even if the call
            // throws.
            try
            {
                if (_commandLineArgumentsService.IsSilentInstall())
                {
                    // Silent mode saves the prepared configuration as it is, with no validation or
                    // UI. The client is started unless --skipstartargondevice was passed.
                    SaveConfiguration(model,
                        runNeonClient: !_commandLineArgumentsService.SkipStartArgonDevice());
                }
                else
                {
                    showFormAction(_configurationFormView);
                }
            }
            finally
            {
                _configurationFormView.OnClose -= CloseClick;
                _configurationFormView.OnSave -= SaveClick;
                _configurationFormView.OnCheckConnection -= CheckConnectionClick;
            }

            void CloseClick(object? sender, EventArgs e)
            {
                // When GetModel returns null it has already warned the user, so invalid input
                // keeps the form open even on close.
                var newModel = _configurationFormView.GetModel();
                if (newModel == null)
                {
                    return;
                }

                // The confirmation appears only when something changed. Cancel keeps the form
                // open; OK closes it without saving.
                if (!newModel.IsEqualTo(model)
                    && _configurationFormView.ShowConfirmDialog(Resources.ExitWithoutSaving) == DialogResult.Cancel)
                {
                    return;
                }

                _configurationFormView.Close();
            }

            void SaveClick(object? sender, EventArgs e)
            {
                var newModel = _configurationFormView.GetModel();
                if (newModel != null)
                {
                    // The two saved flags come from the current command line, not from the form or
                    // the file, so a flag absent from the arguments is written as False.
                    newModel.DisplayProcessWindowOnChangesOnly = _commandLineArgumentsService.GetDisplayProcessWindowOnChangesOnly();
                    newModel.DoNotUpdateDevicesAfterSessionUnlock = _commandLineArgumentsService.GetDoNotUpdateDevicesAfterSessionUnlock();
                    // The client starts only if the checkbox is checked and the command line does
                    // not skip it. If SaveConfiguration throws, the exception propagates and Close
                    // does not run.
                    SaveConfiguration(newModel,
                        runNeonClient: _configurationFormView.StartArgonDevice && !_commandLineArgumentsService.SkipStartArgonDevice());
                    _configurationFormView.Close();
                }
            }

            // Declared async void because it is an event handler. IsBusy is reset in the finally
            // block on every path, including the early return for invalid input.
            async void CheckConnectionClick(object? sender, EventArgs e)
            {
                _configurationFormView.IsBusy = true;
                try
                {
                    var newModel = _configurationFormView.GetModel();
                    if (newModel == null)
                    {
                        return;
                    }

                    var (connectionOk, errorMessage) = await _connectionCheckService.CheckConnectionAsync(newModel);
                    if (connectionOk)
                    {
                        _configurationFormView.ShowMessageBox(
                            string.Format(Resources.ConnectionCheckSucceeded, newModel.ServerUrl), isWarning: false);
                    }
                    else
                    {
                        _configurationFormView.ShowMessageBox(
                            string.Format(Resources.ConnectionCheckFailed, newModel.ServerUrl, errorMessage), isWarning: true);
                    }
                }
                finally
                {
                    _configurationFormView.IsBusy = false;
                }
            }
        }

        private Models.Configuration Initialize()
        {
            // The backup is merged into the file and deleted before reading, so the values read
            // already include it and it is applied only once.
            if (_configurationFileService.BackupFileExists())
            {
                _configurationFileService.CopyBackupConfigurationFileValuesToConfigurationFile();
                _configurationFileService.DeleteBackup();
            }

            var configuration = _configurationFileService.ReadConfigurationFile();

            // Overrides are applied after reading so command-line values take precedence over the
            // file.
            _commandLineArgumentsService.ApplyCommandLineOverridesToConfiguration(configuration);

            var windowBounds = _commandLineArgumentsService.GetWindowBounds();
            if (windowBounds.HasValue)
            {
                _configurationFormView.SetBounds(windowBounds.Value);
            }

            _configurationFormView.UpdateView(configuration, _commandLineArgumentsService.SkipStartArgonDevice());
            return configuration;
        }

        private void SaveConfiguration(Models.Configuration configuration, bool runNeonClient)
        {
            _configurationFileService.WriteToFile(configuration);
            _configurationFileService.DeleteBackup();

            var neonClientDirectory = GetNeonClientDirectory();
            // Any running client instances are stopped before the new one is launched from the
            // config file's directory.
            if (runNeonClient)
            {
                _applicationControlService.KillRunningNeonClient(neonClientDirectory);
                _applicationControlService.RunNeonClientWithoutAdministrativePrivileges(
                    Path.Combine(neonClientDirectory, $"{SettingsConstants.NeonConfigurationFileName}.{SettingsConstants.ExeFileExtension}"));
            }
        }

        private string GetNeonClientDirectory()
        {
            return Path.GetDirectoryName(_configurationFileService.ConfigurationFileName);
        }
    }
}
