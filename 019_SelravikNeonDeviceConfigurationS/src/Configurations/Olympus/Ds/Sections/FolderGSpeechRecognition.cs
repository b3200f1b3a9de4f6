using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder G Speech Recognition
	/// </summary>
	public class FolderGSpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderGSpeechRecognition"/> instance.
		/// </summary>
		public FolderGSpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_G, ConfigurationEntryIds.Instance.Device_FolderGSpeechRecognition, "DEVICE_FOLDER_G_SPEECH_RECOGNITION") { }
	}
}
