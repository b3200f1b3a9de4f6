/*
 * Maps a folder's voice recognition field to a checkbox entry that starts checked.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	public abstract class FolderSpeechRecognitionBase : FolderConfigurationBase<bool>
	{
		protected FolderSpeechRecognitionBase(oaDeviceFolder folder, string id, string caption) : base(folder, id, caption, ConfigurationEntryValueDefinition.CreateCheckbox(true)) { }

		protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
		{
			SetFolderProperty(deviceSettings, x =>
			{
				// The enum cast stores 1 for true and 0 for false.
				x.voiceRecognition = (oaFolderVoiceRecognition)(value ? 1 : 0);
				return x;
			});
		}

		protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
		{
			// Only OA_AUTO_VOICERECOGNITION_ON reads as true; any other value on the device,
			// including values this class never writes, reads as false.
			return GetFolderProperties(deviceSettings).voiceRecognition == oaFolderVoiceRecognition.OA_AUTO_VOICERECOGNITION_ON;
		}
	}
}
