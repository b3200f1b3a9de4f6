using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder A Speech Recognition
	/// </summary>
	public class FolderASpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderASpeechRecognition"/> instance.
		/// </summary>
		public FolderASpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_A, ConfigurationEntryIds.Instance.Device_FolderASpeechRecognition, "DEVICE_FOLDER_A_SPEECH_RECOGNITION") { }
	}
}
