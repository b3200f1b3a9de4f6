/*
 * Starts the WPF client. The constructor logs startup, sets up window-placement storage in local
 * app data, runs NeonBootstrapper, then resolves the main window, NeonViews and NeonServices and
 * configures them. OnStartup enforces one instance per user name and routes unhandled exceptions
 * to HandleCriticalException, which also receives failures from construction and exit. OnExit
 * disposes the container and saves window placement.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using RestoreWindowPlace;
using Selravik.Core.Helpers;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Util;
using Selravik.Neon.Client.Logger;

namespace Selravik.Neon.Client
{
    public class NeonApplication : Application
    {
        /// <summary>
        /// Static, so the mutex stays referenced for the whole process. It is named after the user
        /// name, so the check applies per account.
        /// </summary>
        private static Mutex s_mutex;

        private readonly NeonBootstrapper _bootstrapper;

        private readonly ILogger _logger = NeonLogger.Instance;

        public NeonApplication()
        {
            try
            {
                LogApplicationStartup();
                ConfigureWindowPlacement();

                _logger.Debug("Begin bootstrap NeonApplication");
                _bootstrapper = new NeonBootstrapper();
                _bootstrapper.Run();

                _logger.Debug("Attach MainWindow to NeonApplication");
                // Resolvable only after Run has set the locator provider.
                MainWindow = ServiceLocator.Current.GetInstance<View.MainWindow>();
                ShutdownMode = ShutdownMode.OnMainWindowClose;

                _logger.Debug("Configure NeonViews");
                ServiceLocator.Current.GetInstance<NeonViews>().Configure();

                _logger.Debug("Configure NeonServices");
                ServiceLocator.Current.GetInstance<NeonServices>().Configure();
            }
            catch (Exception ex)
            {
                HandleCriticalException(ex);
            }
        }

        private void ConfigureWindowPlacement()
        {
            var settingsFile = GetWindowPlacementSettingsFile();
            WindowPlace = new WindowPlace(settingsFile);
        }

        private string GetWindowPlacementSettingsFile()
        {
            var appDataFolder = PathHelpers.CreateAndGetLocalAppDataPath();
            return Path.Combine(appDataFolder, "window-placement.xml");
        }

        public WindowPlace WindowPlace { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The first process for a user creates and owns the mutex; a later one sees
            // isNewInstance false and shuts down.
            s_mutex = new Mutex(true, Environment.UserName, out var isNewInstance);
            if (!isNewInstance)
            {
                Current.Shutdown();
            }

            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
                HandleCriticalException(args.ExceptionObject as Exception);

            base.OnStartup(e);
        }

        private void LogApplicationStartup()
        {
            string appProcessInfo = AppInfoHelper.GetAppProcessInfo("Neon Client");
            _logger.Info($"***** {appProcessInfo} started successfully. *****");
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                _bootstrapper?.Dispose();
                _logger.Info("Exit Neon");

                base.OnExit(e);
                // If disposal or base.OnExit throws, the catch exits with code 1 and placement
                // goes unsaved.
                WindowPlace.Save();
            }
            catch (Exception ex)
            {
                HandleCriticalException(ex);
            }
        }

        /// <summary>
        /// Under a debugger this breaks first. ex is null when the unhandled object is not an
        /// Exception.
        /// </summary>
        private void HandleCriticalException(Exception ex)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            _logger.Fatal(ex, "Unexpected exception has forced the application to close");
            Environment.Exit(1);
        }
    }
}
