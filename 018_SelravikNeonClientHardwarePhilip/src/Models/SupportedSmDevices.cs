/*
 * Maps SpeechMike type names to resolvers that turn a hardware revision into a device type
 * identifier. The older numeric models choose between a Rev1 and a Rev2 identifier by revision,
 * while the SMP models map to one identifier whatever the revision. Callers check a name against
 * this table and then invoke its resolver.
 */
using System;
using System.Collections.Generic;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Client.Hardware.Philips.Models
{
    /// <summary>
    /// Given the revision the device reports, returns the device type identifier to use for it.
    /// </summary>
    internal delegate Guid DeviceTypeIdentifierResolver(PIA.SpMikeCtrl.spmRevision revision);

    internal static class SupportedSmDevices
    {
        /// <summary>
        /// Each read of this property builds a new dictionary, so a caller that changes the result
        /// does not affect later reads. Indexing with a name that is not a key throws
        /// KeyNotFoundException.
        /// </summary>
        public static IDictionary<string, DeviceTypeIdentifierResolver> KnownDevices => new Dictionary<string, DeviceTypeIdentifierResolver>
        {
            {"3500", DynamicDeviceType(DeviceTypeIdentifier.SpeechMike3500Rev1, DeviceTypeIdentifier.SpeechMike3500Rev2)},
            {"3510", DynamicDeviceType(DeviceTypeIdentifier.SpeechMike3510Rev1, DeviceTypeIdentifier.SpeechMike3510Rev2)},
            {"3520", DynamicDeviceType(DeviceTypeIdentifier.SpeechMike3520Rev1, DeviceTypeIdentifier.SpeechMike3520Rev2)},
            {"3600", DynamicDeviceType(DeviceTypeIdentifier.SpeechMike3600Rev1, DeviceTypeIdentifier.SpeechMike3600Rev2)},
            {"3610", DynamicDeviceType (DeviceTypeIdentifier.SpeechMike3610Rev1, DeviceTypeIdentifier.SpeechMike3610Rev2)},
            {"SMP3700", StaticDeviceType(DeviceTypeIdentifier.SpeechMike3700)},
            {"SMP3710", StaticDeviceType(DeviceTypeIdentifier.SpeechMike3710)},
            {"SMP3720", StaticDeviceType(DeviceTypeIdentifier.SpeechMike3720)},
            {"SMP3800", StaticDeviceType(DeviceTypeIdentifier.SpeechMike3800)},
            {"SMP3810", StaticDeviceType(DeviceTypeIdentifier.SpeechMike3810)},
            {"SMP4000", StaticDeviceType(DeviceTypeIdentifier.SpeechMike4000)},
            {"SMP4010", StaticDeviceType(DeviceTypeIdentifier.SpeechMike4010)},
        };

        /// <summary>
        /// The revision argument is ignored.
        /// </summary>
        private static DeviceTypeIdentifierResolver StaticDeviceType(Guid deviceTypeIdentifier)
            => _ => deviceTypeIdentifier;

        /// <summary>
        /// Only REVISION_2 yields rev2; every other revision value falls back to rev1.
        /// </summary>
        private static DeviceTypeIdentifierResolver DynamicDeviceType(Guid rev1, Guid rev2)
            => revision => revision == PIA.SpMikeCtrl.spmRevision.REVISION_2 ? rev2 : rev1;
    }
}
