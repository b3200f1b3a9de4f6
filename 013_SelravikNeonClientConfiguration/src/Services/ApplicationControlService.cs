using System.Diagnostics;
using System.IO;
using Microsoft.Win32.TaskScheduler;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services;

public class ApplicationControlService: IApplicationControlService
{
    /// <summary>
    /// Starts through a one-off scheduled task with LUA run level, so the client runs with limited
    /// rights even when this tool runs elevated.
    /// </summary>
    public void RunNeonClientWithoutAdministrativePrivileges(string exeName)
    {
        // Off Windows the TaskScheduler package fails in its type initializer, and the half-made
        // instance it leaves ends the process when finalized; report the missing host instead.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
            throw new PlatformNotSupportedException("Windows Task Scheduler is not available on this system.");
        }

        // based on https://stackoverflow.com/questions/15217165/c-sharp-run-another-executable-as-admin
        using var taskService = new TaskService();
        var task = taskService.NewTask();
        task.Principal.RunLevel = TaskRunLevel.LUA;
        task.Actions.Add(new ExecAction(exeName, ""));
        taskService.RootFolder.RegisterTaskDefinition("RunArgonClient", task).Run();
        try
        {
            taskService.RootFolder.DeleteTask("RunArgonClient", false);
        }
        catch
        {
            //if the task scheduling service cannot finish the task until your program deletes it, the task won't be deleted
            //(due task definition setting "delete if not scheduled to run again")
            //therefore, no exception ist thrown
        }
    }

    /// <summary>
    /// Processes are matched by file name without extension, so any process with that name is
    /// killed, wherever it was started from. The current process is skipped.
    /// </summary>
    public void KillRunningNeonClient(string neonClientDirectory)
    {
        var exeName = $"{neonClientDirectory}\\{SettingsConstants.NeonConfigurationFileName}.{SettingsConstants.ExeFileExtension}";
        var currentProcess = Process.GetCurrentProcess();
        var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName));
        foreach (var process in processes)
        {
            if (process.Id != currentProcess.Id)
            {
                process.Kill();
            }
        }
    }
}
