using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder C Speech Recognition
	/// </summary>
	public class FolderCSpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderCSpeechRecognition"/> instance.
		/// </summary>
		public FolderCSpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_C, ConfigurationEntryIds.Instance.Device_FolderCSpeechRecognition, "DEVICE_FOLDER_C_SPEECH_RECOGNITION") { }
	}
}
