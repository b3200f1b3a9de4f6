using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'G' Name
	/// </summary>
	public class FolderGName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderGName"/> instance.
		/// </summary>
		public FolderGName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_G, ConfigurationEntryIds.Instance.Device_FolderGName, "DEVICE_FOLDER_G_NAME", "Folder G") { }
	}
}
