using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'E' Name
	/// </summary>
	public class FolderEName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderEName"/> instance.
		/// </summary>
		public FolderEName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_E, ConfigurationEntryIds.Instance.Device_FolderEName, "DEVICE_FOLDER_E_NAME", "Folder E") { }
	}
}
