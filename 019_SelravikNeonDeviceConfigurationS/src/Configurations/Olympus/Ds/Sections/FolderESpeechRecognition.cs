using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	/// <summary>
	/// Represents Folder E Speech Recognition
	/// </summary>
	public class FolderESpeechRecognition : FolderSpeechRecognitionBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FolderESpeechRecognition"/> instance.
		/// </summary>
		public FolderESpeechRecognition() : base(oaDeviceFolder.OA_DEVICE_FOLDER_E, ConfigurationEntryIds.Instance.Device_FolderESpeechRecognition, "DEVICE_FOLDER_E_SPEECH_RECOGNITION") { }
	}
}
