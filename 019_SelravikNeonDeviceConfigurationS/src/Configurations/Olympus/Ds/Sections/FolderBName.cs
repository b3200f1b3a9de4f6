using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder 'B' Name
	/// </summary>
	public class FolderBName : FolderNameBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderBName"/> instance.
		/// </summary>
		public FolderBName() : base(oaDeviceFolder.OA_DEVICE_FOLDER_B, ConfigurationEntryIds.Instance.Device_FolderBName, "DEVICE_FOLDER_B_NAME", "Folder B") { }
	}
}
