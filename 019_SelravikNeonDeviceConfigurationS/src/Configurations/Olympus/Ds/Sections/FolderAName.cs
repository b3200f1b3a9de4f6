using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'A' Name
	/// </summary>
	public class FolderAName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderAName"/> instance.
		/// </summary>
		public FolderAName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_A, ConfigurationEntryIds.Instance.Device_FolderAName, "DEVICE_FOLDER_A_NAME", "Folder A") { }
	}
}
