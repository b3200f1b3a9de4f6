/*
 * Translates between device type GUIDs and DeviceTypeEnum values for six device models, in both
 * directions. The GUID-to-enum direction returns null for an unrecognised GUID.
 * GetDeviceInformation and IsDeviceConfigurationSupported treat that null as meaning configuration
 * is not supported. The enum-to-GUID direction throws instead.
 */
using System;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.DeviceConfiguration.Shared.Helpers
{
    /// <summary>
    /// Defines mappings between <see cref="DeviceTypeEnum" /> and SDK GUID of <see cref="DeviceTypeIdentifier" />.
    ///
    /// </summary>
    public static class DeviceTypeEnumHelpers
    {
        /// <summary>
        /// Compares against each known identifier in turn and returns on the first equal one; any
        /// other GUID yields null rather than an exception.
        /// </summary>
        public static DeviceTypeEnum? MapFromGuidDeviceType(Guid deviceType)
        {
            if (deviceType == DeviceTypeIdentifier.DPM8000)
            {
                return DeviceTypeEnum.PhilipsDpm8000;
            }
            else if (deviceType == DeviceTypeIdentifier.DPM8200)
            {
                return DeviceTypeEnum.PhilipsDpm8200;
            }
            else if (deviceType == DeviceTypeIdentifier.DPM8500)
            {
                return DeviceTypeEnum.PhilipsDpm8500;
            }
            else if (deviceType == DeviceTypeIdentifier.DS9000)
            {
                return DeviceTypeEnum.OlympusDs9000;
            }
            else if (deviceType == DeviceTypeIdentifier.DS9500)
            {
                return DeviceTypeEnum.OlympusDs9500;
            }
            else if (deviceType == DeviceTypeIdentifier.DS9100)
            {
                return DeviceTypeEnum.OMSystemDs9100;
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Inverse of MapFromGuidDeviceType for the same six pairs; any other enum value, such as
        /// an undefined cast integer, throws NotSupportedException instead of returning a GUID.
        /// </summary>
        public static Guid MapToGuidDeviceType(this DeviceTypeEnum deviceType)
        {
            return deviceType switch
            {
                DeviceTypeEnum.PhilipsDpm8000 => DeviceTypeIdentifier.DPM8000,
                DeviceTypeEnum.PhilipsDpm8200 => DeviceTypeIdentifier.DPM8200,
                DeviceTypeEnum.PhilipsDpm8500 => DeviceTypeIdentifier.DPM8500,
                DeviceTypeEnum.OlympusDs9000 => DeviceTypeIdentifier.DS9000,
                DeviceTypeEnum.OMSystemDs9100 => DeviceTypeIdentifier.DS9100,
                DeviceTypeEnum.OlympusDs9500 => DeviceTypeIdentifier.DS9500,
                _ => throw new NotSupportedException($"DeviceType '{deviceType}' could not be mapped to GUID.")
            };
        }

        public static DeviceInformation GetDeviceInformation(Guid? deviceType)
        {
            // A null GUID is replaced by Guid.Empty so it goes through the same lookup; unless
            // Guid.Empty matches an identifier, the result has a null DeviceType and is marked
            // unsupported.
            DeviceTypeEnum? conversionResult = MapFromGuidDeviceType(deviceType ?? Guid.Empty);
            return new DeviceInformation { DeviceType = conversionResult,  IsDeviceConfigurationSupported = conversionResult != null };
        }

        /// <summary>
        /// Gives the same answer as the IsDeviceConfigurationSupported flag that
        /// GetDeviceInformation sets, but for a non-null GUID.
        /// </summary>
        public static bool IsDeviceConfigurationSupported(Guid deviceType)
        {
            return MapFromGuidDeviceType(deviceType) != null;
        }
    }
}
