/*
 * Tracks one audio file through download from the device, upload and deletion from the device. The
 * completion, error and warning flags are derived from these settable properties.
 */
using System;
using Selravik.Neon.Client.Core.Localization;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class FileUploadState
{
    public FileUploadState(Device.AudioFile file)
    {
        File = file;
    }

    public Device.AudioFile File { get; }
    public bool IsCurrentlyUploading { get; set; }
    public bool IsDownloadedFromDevice { get; set; }
    public bool IsUploadedToNeon { get; set; }
    public bool IsDeletedFromDevice { get; set; }

    /// <summary>
    /// Only ErrorMessage decides HasError. Setting just LocalizedErrorMessage leaves HasError
    /// false.
    /// </summary>
    public bool HasError => ErrorMessage is not null;
    public string ErrorMessage { get; set; }
    public Func<INeonClientLocalizationService, string> LocalizedErrorMessage { get; set; }
    public bool IsSuccessfullyProcessed => IsDownloadedFromDevice && IsUploadedToNeon && IsDeletedFromDevice;
    public bool IsProcessingOrHasBeenProcessed => IsCurrentlyUploading || IsSuccessfullyProcessed || HasError;
    /// <summary>
    /// A warning exists only when HasBackupFailed is set. Setting WarningMessage alone does not
    /// raise one.
    /// </summary>
    public bool HasWarning => HasBackupFailed;
    public bool HasBackupFailed { get; set; }
    public string WarningMessage { get; set; }
    public Func<INeonClientLocalizationService, string> LocalizedWarningMessage { get; set; }
}
