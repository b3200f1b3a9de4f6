/*
 * Builds the client's Autofac container and makes it the global CommonServiceLocator provider,
 * which lets NeonApplication and any other ServiceLocator.Current caller resolve from it. Run
 * first collects every registration in ConfigureServices, then builds the container, then installs
 * an AutofacServiceLocator over it. The registrations cover the main window, keyed dialog views
 * with their view models and processors, and the device, audio, file, settings and web services.
 * The three device adapters are registered only under a name and exposed through a decorator.
 * Dispose releases the container, so it must run after all resolving has finished.
 */
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using Autofac;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Core.Notification;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Util;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.Client.Configuration.Services;
using Selravik.Neon.Client.Core.Monitoring;
using Selravik.Neon.Client.Core.Threading;
using Selravik.Neon.Client.Hardware.Olympus.Providers;
using Selravik.Neon.Client.Hardware.Philips.Providers;
using Selravik.Neon.Client.Localization;
using Selravik.Neon.Client.Logger;
using Selravik.Neon.Client.Notification;
using Selravik.Neon.Client.Processor;
using Selravik.Neon.Client.Tray;
using Selravik.Neon.Client.View;
using Selravik.Neon.Client.ViewModel;
using Selravik.Neon.DeviceConfiguration.Shared.Services;

namespace Selravik.Neon.Client
{
    public sealed class NeonBootstrapper : IDisposable
    {
        /// <summary>
        /// Null until Run reaches Build; Dispose checks for that.
        /// </summary>
        private IContainer _container;

        /// <summary>
        /// Must complete before anything reads ServiceLocator.Current, because the provider is set
        /// here and nowhere else in this code.
        /// </summary>
        public void Run()
        {
            try
            {
                ContainerBuilder builder = new ContainerBuilder();

                //Registrations
                ConfigureServices(builder);

                // Build runs after all registrations, because registrations added to the builder
                // after this point would not reach the container.
                _container = builder.Build();

                //Initialisation (order may matter)
                AutofacServiceLocator serviceLocator = new AutofacServiceLocator(_container);
                
                // The lambda captures this one locator instance, so every ServiceLocator.Current
                // call afterwards resolves from the same container.
                CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => serviceLocator);
            }
            catch (Exception e)
            {
                // On failure a message box is shown and the original exception is rethrown, so
                // it reaches the caller's own handler.
                MessageBox.Show("cannot startup application\r\n\r\n" + e);
                throw;
            }
        }

        private void ConfigureServices(ContainerBuilder builder)
        {
            // One registration exposed as two services, so MainWindow and IMainWindow share a
            // single window instance.
            builder.RegisterType<MainWindow>()
                .AsSelf()
                .As<IMainWindow>()
                .SingleInstance();

            builder.RegisterType<MainViewModel>()
                .AsSelf();
            
            // Dialogs are looked up by their string key, so the keys here must match the ones
            // consumers resolve with; without SingleInstance, each lookup creates a new control.
            builder.RegisterType<UserControl.FirmwareUpdateProgressDialog>()
                .Keyed<System.Windows.Controls.UserControl>("FirmwareUpdateKey");

            builder.RegisterType<FirmwareUpdateProgressViewModel>()
                .AsSelf();

            builder.RegisterType<FirmwareUpdateProcessor>()
                .AsSelf();

            builder.RegisterType<UserControl.JobImportProgressDialog>()
                .Keyed<System.Windows.Controls.UserControl>("JobImportKey");

            builder.RegisterType<JobImportProgressViewModel>()
                .AsSelf();

            builder.RegisterType<JobImportProcessor>()
                .AsSelf();

            builder.RegisterType<UserControl.DeviceConfigurationUpdateProgressDialog>()
                .Keyed<System.Windows.Controls.UserControl>("DeviceConfigurationUpdateKey");

            builder.RegisterType<DeviceConfigurationUpdateProgressViewModel>()
                .AsSelf();

            builder.RegisterType<DeviceConfigurationUpdateProcessor>()
                .AsSelf();

            builder.RegisterType<UserControl.ProtocolDialog>()
                .Keyed<System.Windows.Controls.UserControl>("ProtocolKey");

            builder.RegisterType<ProtocolDialogViewModel>()
                .AsSelf();

            builder.RegisterType<ProtocolDialogProcessor>()
                .AsSelf();

            builder.RegisterType<UserControl.SupportDialog>()
                .Keyed<System.Windows.Controls.UserControl>("SupportKey");

            builder.RegisterType<SupportViewModel>()
                .AsSelf();

            builder.RegisterType<View.ApplicationWindow>()
                .Keyed<Window>("ApplicationWindowKey");
            
            builder.RegisterType<ApplicationWindowViewModel>()
                .AsSelf();
            
            // Singleton because NeonApplication resolves and configures it once, and later lookups
            // must reach that configured instance.
            builder.RegisterType<NeonViews>()
                .SingleInstance();


            builder.RegisterType<TrayIcon>()
                .As<ITrayIcon>()
                .SingleInstance();

            builder.RegisterInstance(new SettingsManager(Properties.Settings.Default))
                .As<ISettingsManager>();

            builder.RegisterInstance(NeonLogger.Instance)
                .As<ILogger>()
                .SingleInstance();

            builder.RegisterInstance(Messenger.Default)
                .As<IMessenger>()
                .SingleInstance();

            // The delegate runs at resolve time rather than at registration, so it returns the
            // locator installed in Run, which does not exist yet while ConfigureServices executes.
            builder.Register(_ => ServiceLocator.Current)
                .As<IServiceLocator>();

            // With no lifetime set, Autofac calls this factory on every resolve, so each consumer
            // gets its own Semaphore and none is shared; the same holds for TaskDelayer and
            // WpfDispatcher below.
            builder.Register(_ => new Semaphore())
                .As<ISemaphore>();

            builder.Register(_ => new TaskDelayer())
                .As<ITaskDelayer>();
            
            builder.Register(_ => new WpfDispatcher())
                .As<IWpfDispatcher>();

            builder.RegisterType<NeonServices>()
                .SingleInstance();
            
            builder.RegisterType<DeviceAdapterProvider>()
                .As<IDeviceAdapterProvider>()
                .SingleInstance();

            builder.RegisterType<ExecutionStackProcessor>()
                .As<IExecutionStackProcessor>()
                .SingleInstance();

            builder.RegisterType<SystemEventsMonitor>()
                .SingleInstance();

            builder.RegisterType<NeonClientLocalizationService>()
                .As<INeonClientLocalizationService>()
                .SingleInstance();

            // A new handler is created per resolve, but WebClient is a singleton, so it is built
            // once and whatever it resolves at that point stays with it.
            builder.RegisterType<HttpClientHandler>()
                .InstancePerDependency();
            
            builder.RegisterType<WebClient>()
                .As<IWebClient>()
                .SingleInstance();

            // Every consumer of Func<ApiKeyEncryptionMode> gets a delegate that always returns
            // AcceptEncryptedOrDecryptedApiKey (the configuration tool saves the key in clear text).
            builder.Register(_ => new Func<ApiKeyEncryptionMode>(() => ApiKeyEncryptionMode.AcceptEncryptedOrDecryptedApiKey))
                .As<Func<ApiKeyEncryptionMode>>();

            builder.RegisterType<DeviceManager>()
                .As<IDeviceManager>()
                .SingleInstance();
            
            builder.RegisterType<NotificationManager>()
                .As<INotificationManager>()
                .SingleInstance();

            builder.RegisterType<UserSettingsManager>()
                .As<IUserSettingsManager>()
                .SingleInstance();

            builder.RegisterType<AudioPlaybackTrayMenu>()
                .As<IAudioPlaybackTrayMenu>()
                .InstancePerDependency();

            builder.RegisterType<ApplicationControlService>()
                .As<IApplicationControlService>()
                .InstancePerDependency();

            builder.RegisterType<FirmwareAutoUpdateService>()
                .As<IFirmwareAutoUpdateService>()
                .InstancePerDependency();

            // These are two separate registrations, so each is its own singleton:
            // IAudioDeviceFacade and IAudioPlayerFacade receive two distinct AudioFacade objects.
            builder.RegisterType<AudioFacade>().As<IAudioDeviceFacade>().SingleInstance();
            builder.RegisterType<AudioFacade>().As<IAudioPlayerFacade>().SingleInstance();

            builder.RegisterType<AudioDeviceService>().As<IAudioDeviceService>().SingleInstance();
            builder.RegisterType<AudioPlayerService>().As<IAudioPlayerService>().SingleInstance();
            builder.RegisterType<SoundsToPlayService>().As<ISoundsToPlayService>().SingleInstance();

            builder.RegisterType<AudioService>().As<IAudioService>().SingleInstance();
            builder.RegisterType<WorkflowValidationSettings>().As<IWorkflowValidationSettings>().SingleInstance();
            builder.RegisterType<SystemUserSessionService>().As<ISystemUserSessionService>().SingleInstance();

            builder.RegisterType<FileService>().As<IFileService>().SingleInstance();
            builder.RegisterType<FileAccessService>().As<IFileAccessService>().SingleInstance();
            builder.RegisterType<JobBackupService>().As<IJobBackupService>().SingleInstance();
            builder.RegisterType<ApiKeyEncryptionService>().As<IApiKeyEncryptionService>().SingleInstance();
            builder.RegisterType<DeviceScopedEncryptionService>().As<IDeviceScopedEncryptionService>().SingleInstance();

            // All three adapters share the name "adapter" and are not registered as plain
            // IDeviceAdapter, so they are reachable unwrapped only through that name.
            builder.RegisterType<PhilipsSmDeviceAdapter>().Named<IDeviceAdapter>("adapter").SingleInstance();
            builder.RegisterType<PhilipsDpmDeviceAdapter>().Named<IDeviceAdapter>("adapter").SingleInstance();
            builder.RegisterType<OlympusDeviceAdapter>().Named<IDeviceAdapter>("adapter").SingleInstance();

            // Each adapter registered under "adapter" is wrapped in the object that
            // MessagePumpProxy<IDeviceAdapter>.Create returns, built with the container's ILogger.
            // Resolving IDeviceAdapter without a name therefore yields the wrapped adapters, all
            // three as a collection or the last registered one alone.
            builder.RegisterDecorator<IDeviceAdapter>(
                (c, adapter) => MessagePumpProxy<IDeviceAdapter>.Create(adapter, c.Resolve<ILogger>()),
                fromKey: "adapter");
        }

        /// <summary>
        /// Disposing the container also disposes the disposable components it tracks. If Run never
        /// reached Build, _container is null and this does nothing.
        /// </summary>
        public void Dispose()
        {
            _container?.Dispose();
        }
    }
}
