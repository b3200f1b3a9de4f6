// Stand-in for the Neon web server (not part of the product): serves the routes of NeonWebApiRoutes on
// 127.0.0.1, checks the API key the way the client's WebClient sends it ("Authorization: ApiKey <key>"),
// keeps devices, firmware tasks, uploaded jobs and device-configuration updates in memory, seeded from
// the "NeonServer" section of appsettings.json (or command-line overrides such as
// --NeonServer:ApiKey=... --urls http://127.0.0.1:5081). Every error answer is
// {"errorType": "<ErrorType name>", "args": [...]} with a non-success status code.
using System.Text.Json;
using Selravik.Neon.DeviceConfiguration.Shared.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Types;
using R = Selravik.Neon.Web.Contracts.Rest.NeonWebApiRoutes;
using KeywordType = Selravik.Neon.DeviceConfiguration.Shared.Model.KeywordType;

// Builds a minimal-API host whose middleware answers 401 to any request whose Authorization header
// is not exactly "ApiKey " plus the configured key, before any route runs; with an empty ApiKey
// the header must be exactly "ApiKey ". Every route hands off to one NeonStore built from the
// bound options, and its device, task, failed-task and job collections live only in process
// memory. A device must first be posted to CreateOrUpdateDevice, which gives a new device the ID
// count plus one. Device-scoped routes then look that ID up through WithDevice under the store's
// single lock and answer 404 for an unknown one. The settings routes return the bound option
// objects unchanged.
var builder = WebApplication.CreateBuilder(args);
var options = builder.Configuration.GetSection("NeonServer").Get<NeonServerOptions>() ?? new NeonServerOptions();
var store = new NeonStore(options);
var app = builder.Build();

app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization != "ApiKey " + options.ApiKey)
    {
        await NeonStore.Error(StatusCodes.Status401Unauthorized, ErrorType.UserNotAuthorizedForOperation).ExecuteAsync(context);
        return;
    }
    await next();
});

app.MapGet(R.ClientSettings, () => options.ClientSettings);
app.MapGet(R.CustomerSettings, () => options.CustomerSettings);
app.MapGet(R.JobImportSettings, () => options.JobImportSettings);
app.MapPost(R.CreateOrUpdateDevice, (DeviceModel device) => store.CreateOrUpdateDevice(device));
app.MapPost(R.DeviceTaskFailed, (int taskId) => store.TaskFailed(taskId));
app.MapGet(R.FirmwareUpdateTask, (int deviceId, string firmwareVersion) => store.GetFirmwareUpdateTask(deviceId, firmwareVersion));
app.MapGet(R.Firmware, (int firmwareId) => store.GetFirmware(firmwareId));
app.MapGet(R.CanImportJobs, () => store.CanImportJobs());
app.MapPost(R.UploadJob, async (HttpRequest request) => store.UploadJob(await request.ReadFormAsync()));
app.MapGet(R.DeviceConfigurationState, (int deviceId) => store.WithDevice(deviceId, d => Results.Ok(new DeviceConfigurationState { ShouldUpdateValues = d.PendingUpdate != null })));
app.MapGet(R.WorkflowsPreparedForDevice, (int deviceId) => store.WithDevice(deviceId, d => Results.Ok(store.PreparedWorkflows)));
app.MapGet(R.PendingUpdate, (int deviceId) => store.WithDevice(deviceId, d => Results.Ok(d.PendingUpdate ?? store.EmptyUpdate(d))));
app.MapPost(R.UpdateDeviceConfigurationFromDevice, (int deviceId, DeviceConfigurationValue[] values) => store.WithDevice(deviceId, d => { d.Values = values; return Results.Ok(); }));
app.MapPost(R.UpdateWorkflowsFromDevice, (int deviceId, DeviceConfigurationWorkflow[] workflows) => store.WithDevice(deviceId, d => { d.Workflows = workflows; return Results.Ok(); }));
app.MapPost(R.FinishDeviceUpdate, (int deviceId, DeviceConfigurationUpdateState updateState) => store.FinishDeviceUpdate(deviceId, updateState));

app.Run();

public class NeonServerOptions
{
    public string ApiKey { get; set; } = "";
    public int DeviceLicenses { get; set; } = int.MaxValue;
    public bool JobImportLicense { get; set; } = true;
    /// <summary>When set, uploaded jobs are also written there (file + .json with its info).</summary>
    public string? JobUploadPath { get; set; }
    public ClientSettingsModelForClient ClientSettings { get; set; } = new();
    public CustomerSettingsModel CustomerSettings { get; set; } = new();
    public JobImportSettingsModelForClient JobImportSettings { get; set; } = new();
    public List<FirmwareSeed> Firmware { get; set; } = new();
    public List<PendingUpdateSeed> PendingUpdates { get; set; } = new();
    public Dictionary<KeywordType, string[]> Workflows { get; set; } = new();
}

public class FirmwareSeed
{
    public int Id { get; set; }
    public Guid DeviceType { get; set; }
    public string Version { get; set; } = "";
    public string FileName { get; set; } = "";
}

public class PendingUpdateSeed
{
    public string SerialNumber { get; set; } = "";
    public bool ShouldSyncComputerTime { get; set; }
    public Dictionary<string, string> Values { get; set; } = new();
}

public class StoredDevice
{
    public required DeviceModel Model { get; set; }
    public DeviceConfigurationPendingUpdate? PendingUpdate { get; set; }
    public DeviceConfigurationValue[] Values { get; set; } = [];
    public DeviceConfigurationWorkflow[] Workflows { get; set; } = [];
}

public class NeonStore(NeonServerOptions options)
{
    private readonly object _lock = new();
    private readonly List<StoredDevice> _devices = new();
    private readonly Dictionary<int, FirmwareUpdateTaskModel> _tasks = new();
    private readonly HashSet<int> _failedTasks = new();
    private readonly List<(AudioFileInfoModel Info, byte[] Content)> _jobs = new();

    public static IResult Error(int statusCode, ErrorType errorType, params object[] args)
        => Results.Json(new { errorType = errorType.ToString(), args }, statusCode: statusCode);

    public DeviceConfigurationWorkflow[] PreparedWorkflows => options.Workflows
        .Select(w => new DeviceConfigurationWorkflow
        {
            KeywordType = w.Key,
            Items = w.Value.Select((keyword, i) => new DeviceConfigurationWorkflowItem(keyword, i, false, false, null, null, null)).ToArray()
        })
        .ToArray();

    public DeviceConfigurationPendingUpdate EmptyUpdate(StoredDevice device)
        => new() { DeviceType = DeviceTypeEnumHelpers.MapFromGuidDeviceType(device.Model.Type) ?? default };

    /// <summary>A device is known by type and serial number; a new one needs a free licence.</summary>
    public IResult CreateOrUpdateDevice(DeviceModel model)
    {
        lock (_lock)
        {
            var device = _devices.FirstOrDefault(d => d.Model.Type == model.Type && d.Model.SerialNumber == model.SerialNumber);
            if (device == null)
            {
                if (_devices.Count >= options.DeviceLicenses)
                {
                    return Error(StatusCodes.Status403Forbidden, ErrorType.NotEnoughLicenses, model.SerialNumber);
                }
                device = new StoredDevice { Model = model };
                model.Id = _devices.Count + 1;
                var seed = options.PendingUpdates.FirstOrDefault(p => p.SerialNumber == model.SerialNumber);
                if (seed != null)
                {
                    device.PendingUpdate = EmptyUpdate(device);
                    device.PendingUpdate.ShouldSyncComputerTime = seed.ShouldSyncComputerTime;
                    device.PendingUpdate.Values.AddRange(seed.Values.Select(v => new DeviceConfigurationPendingValue(v.Key, v.Key, v.Value)));
                }
                _devices.Add(device);
            }
            else
            {
                model.Id = device.Model.Id;
                device.Model = model;
            }
            return Results.Ok(model.Id);
        }
    }

    public IResult WithDevice(int deviceId, Func<StoredDevice, IResult> action)
    {
        lock (_lock)
        {
            var device = _devices.FirstOrDefault(d => d.Model.Id == deviceId);
            return device == null ? Error(StatusCodes.Status404NotFound, ErrorType.DeviceIdNotValidError, deviceId) : action(device);
        }
    }

    /// <summary>
    /// A task is offered while a firmware for the device type has another version than the device,
    /// unless the device reported that task as failed.
    /// </summary>
    public IResult GetFirmwareUpdateTask(int deviceId, string firmwareVersion) => WithDevice(deviceId, device =>
    {
        var firmware = options.Firmware.FirstOrDefault(f => f.DeviceType == device.Model.Type && f.Version != firmwareVersion);
        if (firmware == null)
        {
            return Results.NoContent();
        }
        var task = _tasks.Values.FirstOrDefault(t => t.DeviceId == deviceId && t.FirmwareId == firmware.Id);
        if (task == null)
        {
            task = new FirmwareUpdateTaskModel { TaskId = _tasks.Count + 1, DeviceId = deviceId, FirmwareId = firmware.Id, FirmwareVersion = firmware.Version };
            _tasks.Add(task.TaskId, task);
        }
        return _failedTasks.Contains(task.TaskId) ? Results.NoContent() : Results.Ok(task);
    });

    public IResult TaskFailed(int taskId)
    {
        lock (_lock)
        {
            return _tasks.ContainsKey(taskId) && _failedTasks.Add(taskId) ? Results.Ok() : Error(StatusCodes.Status404NotFound, ErrorType.NotFound, taskId);
        }
    }

    public IResult GetFirmware(int firmwareId)
    {
        var firmware = options.Firmware.FirstOrDefault(f => f.Id == firmwareId);
        return firmware == null
            ? Error(StatusCodes.Status404NotFound, ErrorType.FirmwareIdNotValidError, firmwareId)
            : Results.File(System.Text.Encoding.UTF8.GetBytes($"{firmware.FileName} {firmware.Version}"), "application/octet-stream", firmware.FileName);
    }

    public ValidationResult<bool> CanImportJobs()
    {
        if (!options.JobImportLicense) return ValidationResult<bool>.Failure(ErrorType.JobImportLicenseNotAvailable);
        if (!options.JobImportSettings.IsJobImportEnabled) return ValidationResult<bool>.Failure(ErrorType.JobImportDisabled);
        return ValidationResult<bool>.Success(true);
    }

    /// <summary>The same job (file name and device serial number) is taken once.</summary>
    public IResult UploadJob(IFormCollection form)
    {
        var file = form.Files["file"];
        var info = JsonSerializer.Deserialize<AudioFileInfoModel>(form["fileInfo"].ToString(), JsonSerializerOptions.Web);
        if (file == null || info == null || !CanImportJobs().IsValid)
        {
            return Error(StatusCodes.Status400BadRequest, CanImportJobs().IsValid ? ErrorType.FileOperationError : CanImportJobs().Error);
        }
        using var content = new MemoryStream();
        file.CopyTo(content);
        lock (_lock)
        {
            if (_jobs.Any(j => j.Info.FileName == info.FileName && j.Info.SerialNumber == info.SerialNumber))
            {
                return Error(StatusCodes.Status409Conflict, ErrorType.FileOperationError, info.FileName);
            }
            _jobs.Add((info, content.ToArray()));
        }
        if (!string.IsNullOrEmpty(options.JobUploadPath))
        {
            Directory.CreateDirectory(options.JobUploadPath);
            File.WriteAllBytes(Path.Combine(options.JobUploadPath, Path.GetFileName(info.FileName)), content.ToArray());
            File.WriteAllText(Path.Combine(options.JobUploadPath, Path.GetFileName(info.FileName) + ".json"), JsonSerializer.Serialize(info));
        }
        return Results.Ok();
    }

    /// <summary>A successful update ends the pending one; a failed one stays pending.</summary>
    public IResult FinishDeviceUpdate(int deviceId, DeviceConfigurationUpdateState updateState) => WithDevice(deviceId, device =>
    {
        if (updateState == DeviceConfigurationUpdateState.Success)
        {
            device.PendingUpdate = null;
        }
        return Results.Ok();
    });
}
