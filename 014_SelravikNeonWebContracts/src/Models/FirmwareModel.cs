/*
 * Describes a stored firmware with an integer id, a string version, its FirmwareDeviceType, and
 * creation and modification timestamps, all as plain settable properties.
 */
using System;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class FirmwareModel
    {
        public int Id { get; set; }
        public string Version { get; set; }
        public FirmwareDeviceType DeviceType { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }
}
