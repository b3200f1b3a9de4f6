/*
 * Holds one device's identity, firmware version, type and connection kind as a plain settable
 * record behind IDevice.
 */
using System;
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Device
{
	public class Device : IDevice
	{
		public long Id { get; set; }
		public long ProductId { get; set; }
		public string SerialNumber { get; set; }
		public long VendorId { get; set; }
		public FirmwareVersion FirmwareVersion { get; set; }
		public Guid Type { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Built on every read: Name "Rec" and SerialNumber "42" give "Rec (42)".
		/// </summary>
		public string DisplayName => Name + " (" + SerialNumber + ")";
		public DevicePluggedInType PluggedInType { get; set; }
		public string UniqueKey { get; set; }
	}
}
