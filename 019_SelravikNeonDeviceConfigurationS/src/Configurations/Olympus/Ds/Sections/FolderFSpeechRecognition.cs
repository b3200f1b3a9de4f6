using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder F Speech Recognition
	/// </summary>
	public class FolderFSpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderFSpeechRecognition"/> instance.
		/// </summary>
		public FolderFSpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_F, ConfigurationEntryIds.Instance.Device_FolderFSpeechRecognition, "DEVICE_FOLDER_F_SPEECH_RECOGNITION") { }
	}
}
