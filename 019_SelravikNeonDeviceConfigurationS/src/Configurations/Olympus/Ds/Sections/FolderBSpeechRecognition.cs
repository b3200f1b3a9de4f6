using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder B Speech Recognition
	/// </summary>
	public class FolderBSpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderBSpeechRecognition"/> instance.
		/// </summary>
		public FolderBSpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_B, ConfigurationEntryIds.Instance.Device_FolderBSpeechRecognition, "DEVICE_FOLDER_B_SPEECH_RECOGNITION") { }
	}
}
