/*
 * Builds a one-line description of the running process and reads the entry assembly's name.
 * GetAppProcessInfo appends the process id, OS version and .NET runtime version to the product
 * text from VersionHelper.
 */
using System;
using System.Diagnostics;
using System.Reflection;


namespace Selravik.Core.Helpers
{
    public static class AppInfoHelper
    {
        public static string GetAppProcessInfo(string applicationName = null)
        {
            var version = new VersionHelper().GetFullProductInformation();
            var pid = Process.GetCurrentProcess().Id;
            var dotNetRuntimeVersion = System.Environment.Version.ToString();
            var os = System.Environment.OSVersion;

            // Produces text such as "<product info>. PID: 4120, OS: <OSVersion text>, .NET
            // runtime: <runtime version>."
            return $"{version}. PID: {pid}, OS: {os}, .NET runtime: {dotNetRuntimeVersion}.";
        }

        public static AssemblyName GetAppAssemblyName()
        {
            // GetEntryAssembly can be null in hosted or test processes; that case throws
            // InvalidOperationException.
            var assembly = Assembly.GetEntryAssembly();
            
            return assembly?.GetName() ?? throw new InvalidOperationException();
        }
    }
}
