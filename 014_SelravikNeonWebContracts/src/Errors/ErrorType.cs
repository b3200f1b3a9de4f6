/*
 * Lists error kinds as explicitly numbered enum values. StringEnumConverter makes Json.NET write
 * each value by its member name, not its number. Renaming a member therefore changes the JSON
 * text, and reordering members does not change the integers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selravik.Neon.Web.Contracts.Errors
{
    [System.Runtime.Serialization.DataContract]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ErrorType
    {
        /// <summary>
        /// The leading zeros are ordinary decimal literals, so 08 and 09 are valid and equal 8 and
        /// 9.
        /// </summary>
        DefaultError = 00,

        IdentityError = 01,

        GroupNameAlreadyExists = 02,

        GroupHasAssignedDevices = 03,

        NotEnoughLicenses = 04,

        InvalidLicense = 05,

        LicenseNotValid = 06,

        LicenseAlreadyAdded = 07,

        UnsupportedGrantType = 08,

        UserNotAuthorizedForOperation = 09,

        NotFound = 10,

        DeviceIdNotValidError = 11,

        CsvSyncDirectoryNoExists = 12,

        IncompatibleFirmware = 13,

        FirmwareVersionAlreadyPublished = 14,

        FirmwareIdNotValidError = 15,

        KeywordContainsUnsupportedCharactersInLegacyFirmwareVersion = 16,

        NetworkCommunicationError = 17,

        JobImportLicenseNotAvailable = 18,

        JobImportDisabled = 19,

        JobImportDirectoryNotAvailable = 20,

        FileOperationError = 21,

        WinscribeBaseDataSync = 22,

        WinscribeWorkflowSync = 23,

        ConnectionToDatabaseFailed = 24,

        AllowAudioPlaybackAccountMissing = 25,

        AllowAudioPlaybackFeatureMissing = 26,

        FirmwareHasNoVersionTag = 27,
    }
}
