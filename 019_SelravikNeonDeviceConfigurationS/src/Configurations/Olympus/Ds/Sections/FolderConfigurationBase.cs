/*
 * Binds each per-folder setting to one device folder, fixed at construction. Reads fetch that
 * folder's whole property record. Writes go through SetFolderProperty, which fetches the record,
 * lets a subclass change one field and stores the full record back, so fields the subclass does
 * not touch keep their device values.
 */
using System;
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
	public abstract class FolderConfigurationBase<TValue> : OlympusDsConfigurationEntry<TValue>
	{
		protected abstract override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, TValue value);
		protected abstract override TValue ReadFromDevice(OlympusDsDeviceSettings deviceSettings);

		protected oaDeviceFolder Folder { get; }

		protected FolderConfigurationBase(oaDeviceFolder folder, string id, string caption, IConfigurationEntryValueDefinition valueDefinition) : base(id, caption, valueDefinition)
		{
			Folder = folder;
		}

		protected OA_FOLDERPROPERTY GetFolderProperties(OlympusDsDeviceSettings deviceSettings) => deviceSettings.OADvrSettings.get_Advanced_FolderPropertyList_FolderProperty(Folder);
		/// <summary>
		/// What gets written is the setter's return value, not its argument, so a setter must
		/// return the changed record.
		/// </summary>
		protected void SetFolderProperty(OlympusDsDeviceSettings deviceSettings, Func<OA_FOLDERPROPERTY, OA_FOLDERPROPERTY> setter)
		{
			var folderProperty = GetFolderProperties(deviceSettings);
			folderProperty = setter(folderProperty);
			SetFolderProperties(deviceSettings, folderProperty);
		}
		protected void SetFolderProperties(OlympusDsDeviceSettings deviceSettings, OA_FOLDERPROPERTY folderProperties) => deviceSettings.OADvrSettings.set_Advanced_FolderPropertyList_FolderProperty(Folder, folderProperties);
	}
}
