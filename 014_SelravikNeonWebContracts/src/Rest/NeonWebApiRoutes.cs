namespace Selravik.Neon.Web.Contracts.Rest
{
    /// <summary>
    /// Routes of the Neon web server operations that the client calls, relative to the server URL.
    /// Placeholders in braces are route values (ASP.NET Core template syntax) that the caller fills in.
    /// </summary>
    public static class NeonWebApiRoutes
    {
        private const string Client = "api/neon/client/";

        // GET → ClientSettingsModelForClient / CustomerSettingsModel / JobImportSettingsModelForClient
        public const string ClientSettings = Client + "settings/client";
        public const string CustomerSettings = Client + "settings/customer";
        public const string JobImportSettings = Client + "settings/job-import";

        // POST DeviceModel → int device id
        public const string CreateOrUpdateDevice = Client + "devices";
        // POST → -
        public const string DeviceTaskFailed = Client + "devices/tasks/{taskId}/failed";
        // GET → FirmwareUpdateTaskModel or no content
        public const string FirmwareUpdateTask = Client + "devices/{deviceId}/firmware-update-task/{firmwareVersion}";

        // GET → firmware file (Content-Disposition gives the file name)
        public const string Firmware = Client + "firmware/{firmwareId}";

        // GET → ValidationResult<bool>
        public const string CanImportJobs = Client + "job-import/can-import";
        // POST multipart: the audio file and the AudioFileInfoModel as JSON
        public const string UploadJob = Client + "job-import/jobs";

        // GET → DeviceConfigurationState
        public const string DeviceConfigurationState = Client + "device-configuration/{deviceId}/state";
        // GET → DeviceConfigurationWorkflow[]
        public const string WorkflowsPreparedForDevice = Client + "device-configuration/{deviceId}/workflows";
        // GET → DeviceConfigurationPendingUpdate
        public const string PendingUpdate = Client + "device-configuration/{deviceId}/pending-update";
        // POST DeviceConfigurationValue[] → -
        public const string UpdateDeviceConfigurationFromDevice = Client + "device-configuration/{deviceId}/values";
        // POST DeviceConfigurationWorkflow[] → -
        public const string UpdateWorkflowsFromDevice = Client + "device-configuration/{deviceId}/workflows/from-device";
        // POST → - ; updateState is a DeviceConfigurationUpdateState name
        public const string FinishDeviceUpdate = Client + "device-configuration/{deviceId}/finish/{updateState}";
    }
}
