using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'D' Name
	/// </summary>
	public class FolderDName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderDName"/> instance.
		/// </summary>
		public FolderDName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_D, ConfigurationEntryIds.Instance.Device_FolderDName, "DEVICE_FOLDER_D_NAME", "Folder D") { }
	}
}
