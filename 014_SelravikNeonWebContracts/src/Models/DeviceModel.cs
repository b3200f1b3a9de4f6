/*
 * Describes one device record with an integer id, vendor and product ids held as long, a Guid
 * type, serial, inventory and firmware strings, host and account names, last connection time and
 * group id.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class DeviceModel
    {
        public int Id { get; set; }
        public long VendorId { get; set; }
        public long ProductId { get; set; }
        public Guid Type { get; set; }
        public string SerialNumber { get; set; }
        public string InventoryNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public string HostName { get; set; }
        public string NtAccountName { get; set; }
        public DateTime DateLastConnected { get; set; }
        public int GroupId { get; set; }
        public string WinscribeFacility { get; set; }
    }
}
