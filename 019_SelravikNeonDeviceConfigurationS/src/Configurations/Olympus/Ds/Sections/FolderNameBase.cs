/*
 * Maps a folder's name field to a text input entry whose default is the given string, such as
 * "Folder A" for FolderAName.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	public abstract class FolderNameBase : FolderConfigurationBase<string>
	{
		protected FolderNameBase(oaDeviceFolder folder, string id, string caption, string defaultValue) : base(folder, id, caption, ConfigurationEntryValueDefinition.CreateInputBox(new ConfigurationEntryValueDefinitionOptions { DefaultValue = defaultValue })) { }

		protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, string value)
		{
			// Only the name field changes; the rest of the record is written back as it was read.
			SetFolderProperty(deviceSettings, x =>
			{
				x.name = value;
				return x;
			});
		}

		protected override string ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
		{
			return GetFolderProperties(deviceSettings).name;
		}
	}
}
