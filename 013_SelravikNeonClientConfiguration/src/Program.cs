using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Selravik.Neon.Client.Configuration.Presentation;
using Selravik.Neon.Client.Configuration.Services;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration
{
    /// <summary>
    /// Creates the services, applies the file and locale arguments and runs the form (or, with
    /// --silent, saves without showing it).
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var commandLineArgumentsService = new CommandLineArgumentsService();
            var arguments = commandLineArgumentsService.ParseMsiExecArguments(Environment.GetCommandLineArgs());
            if (!string.IsNullOrEmpty(arguments.Locale))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(arguments.Locale);
            }

            var configurationFileService = new ConfigurationFileService();
            if (!string.IsNullOrEmpty(arguments.ConfigurationFile))
            {
                configurationFileService.ConfigurationFileName = Path.GetFullPath(arguments.ConfigurationFile);
            }
            if (!string.IsNullOrEmpty(arguments.BackupConfigurationFile))
            {
                configurationFileService.BackupFileName = Path.GetFullPath(arguments.BackupConfigurationFile);
            }

            var connectionCheckSettingsManager = new ConnectionCheckSettingsManager();
            // The web client factory takes the server URL and API key from this settings manager.
            var services = new ServiceContainer();
            services.AddService(typeof(ISettingsManager), connectionCheckSettingsManager);
            var connectionCheckService = new ConnectionCheckService(connectionCheckSettingsManager, services);

            using var view = new ConfigurationFormView();
            var controller = new ConfigurationFormController(view, configurationFileService, connectionCheckService,
                commandLineArgumentsService, new ApplicationControlService());

            // A failing action of the form (e.g. starting the client through the Windows Task
            // Scheduler) is reported in a message box and leaves the form open.
            Application.ThreadException += (_, e) => view.ShowMessageBox(e.Exception.Message, isWarning: true);
            try
            {
                controller.Execute(v => Application.Run((Form)v));
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }
    }
}
