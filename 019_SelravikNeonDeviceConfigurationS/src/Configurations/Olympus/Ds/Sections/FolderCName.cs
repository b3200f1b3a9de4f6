using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'C' Name
	/// </summary>
	public class FolderCName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderCName"/> instance.
		/// </summary>
		public FolderCName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_C, ConfigurationEntryIds.Instance.Device_FolderCName, "DEVICE_FOLDER_C_NAME", "Folder C") { }
	}
}
