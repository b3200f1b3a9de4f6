using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'F' Name
	/// </summary>
	public class FolderFName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderFName"/> instance.
		/// </summary>
		public FolderFName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_F, ConfigurationEntryIds.Instance.Device_FolderFName, "DEVICE_FOLDER_F_NAME", "Folder F") { }
	}
}
