/*
 * Runs the Backend web host with Startup, appsettings.json and command-line args.
 */
using ExampleWebHost;
using Selravik.Core.Web.Startup;

new ApplicationRunner<Startup>("Backend", ["appsettings.json"]).RunApplication(args);
