using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder D Speech Recognition
	/// </summary>
	public class FolderDSpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderDSpeechRecognition"/> instance.
		/// </summary>
		public FolderDSpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_D, ConfigurationEntryIds.Instance.Device_FolderDSpeechRecognition, "DEVICE_FOLDER_D_SPEECH_RECOGNITION") { }
	}
}
