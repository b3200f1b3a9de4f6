/*
 * Entry point: on an STA thread, as WPF requires for its UI objects, it creates the application
 * object and runs it until it exits.
 */
using Autofac;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using System;
using Selravik.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.View;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client
{
    public class Program
    {
        [STAThread]
        private static void Main()
        {
            var app = new NeonApplication();
            app.Run();
        }
    }
}
