/*
 * Describes a device group with id, name, default flag, device count, a flag for assigned
 * firmware, and creation and modification timestamps.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class GroupModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public int DeviceQuantity { get; set; }
        public bool IsFirmwareAssigned { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }
}
