using interop.OlyAudCom;
using System;
using System.Linq;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;
using KeywordType = Selravik.Neon.DeviceConfiguration.Shared.Model.KeywordType;

namespace Selravik.Neon.Client.Hardware.Olympus.Providers
{
    /// <summary>
    /// Start-up of the SDK and the author / work type lists, which are the Olympus workflows.
    /// </summary>
    public partial class OlympusDeviceAdapter
    {
        public override void Initialize()
        {
            _deviceManager = new OADeviceManager();
            _deviceManager.DeviceNotify += OnDeviceNotify;
            // Devices already present count as plugged in on startup; later ones arrive through
            // DeviceNotify.
            foreach (var handle in _deviceManager.GetDeviceHandles())
            {
                OnDeviceConnected(_deviceManager.GetDevice(handle), DevicePluggedInType.OnStartup);
            }
            IsInitialized = true;
        }

        public override void Deinitialize()
        {
            if (_deviceManager != null)
            {
                _deviceManager.DeviceNotify -= OnDeviceNotify;
                _deviceManager.Close();
                _deviceManager = null;
            }
            IsInitialized = false;
            base.Deinitialize();
        }

        public override DeviceConfigurationWorkflow[] ReadWorkflows(IDevice device)
        {
            var deviceSettings = GetDvrDevice(device).GetDvrSettings();
            return new[] { KeywordType.Author, KeywordType.JobType }
                   .Select(keywordType => new DeviceConfigurationWorkflow
                                          {
                                              KeywordType = keywordType,
                                              Items = ReadKeywords(deviceSettings, keywordType)
                                                      .Select((keyword, i) => new DeviceConfigurationWorkflowItem(keyword, i, null, null, null, null, null, GetOptionalItems(deviceSettings, keywordType, (ushort)i)))
                                                      .ToArray()
                                          })
                   .ToArray();
        }

        private static string[] ReadKeywords(IOADvrSettings3 settings, KeywordType keywordType)
        {
            return keywordType switch
            {
                KeywordType.Author => Enumerable.Range(0, settings.Advanced_AuthorList_CurrentEntryCount)
                                                .Select(i => settings.Advanced_AuthorList_AuthorID[i]).ToArray(),
                KeywordType.JobType => Enumerable.Range(0, settings.Advanced_WorktypeList_EntryCount)
                                                 .Select(i => settings.Advanced_WorktypeList_WorkTypeID[i]).ToArray(),
                // Only author and job lists are supported.
                _ => throw new NotSupportedException()
            };
        }

        /// <summary>
        /// Makes the first entry active, so the list can be rewritten, and returns the keyword
        /// that was active (null if none).
        /// </summary>
        private string ResetDefaultWorkflowValues(DeviceConfigurationWorkflow workflow, OlympusDsDeviceSettings deviceSettings)
        {
            var settings = deviceSettings.OADvrSettings;
            var keywords = ReadKeywords(settings, workflow.KeywordType);
            int activeEntry;
            if (workflow.KeywordType == KeywordType.Author)
            {
                activeEntry = settings.Advanced_AuthorList_ActiveEntryNo;
                settings.Advanced_AuthorList_ActiveEntryNo = 0;
            }
            else
            {
                activeEntry = settings.Advanced_WorktypeList_ActiveEntryNo;
                settings.Advanced_WorktypeList_ActiveEntryNo = 0;
            }
            return activeEntry >= 0 && activeEntry < keywords.Length ? keywords[activeEntry] : null;
        }

        /// <summary>
        /// Overwrites every slot the device type allows with an empty entry.
        /// </summary>
        private void ClearWorkflow(DeviceConfigurationWorkflow workflow, DeviceTypeEnum deviceType, OlympusDsDeviceSettings deviceSettings)
        {
            var settings = deviceSettings.OADvrSettings;
            var count = _workflowValidationSettings.GetMaximumItemsCount(deviceType, workflow.KeywordType);
            for (ushort i = 0; i < count; i++)
            {
                switch (workflow.KeywordType)
                {
                    case KeywordType.Author:
                        settings.Advanced_AuthorList_AuthorID[i] = string.Empty;
                        settings.Advanced_AuthorList_AuthorProfile[i] = CreateEmptyAuthorProfile();
                        break;
                    case KeywordType.JobType:
                        settings.Advanced_WorktypeList_WorkTypeID[i] = string.Empty;
                        settings.Advanced_WorktypeList_WorkType[i] = CreateEmptyWorkType();
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Writes the items in their order; work types carry their optional items.
        /// </summary>
        private void WriteWorkflow(DeviceConfigurationWorkflow workflow, OlympusDsDeviceSettings deviceSettings)
        {
            var settings = deviceSettings.OADvrSettings;
            var items = workflow.Items.NotNull().OrderBy(x => x.Order).ToArray();
            for (ushort i = 0; i < items.Length; i++)
            {
                if (workflow.KeywordType == KeywordType.Author)
                {
                    settings.Advanced_AuthorList_AuthorID[i] = items[i].Keyword;
                    settings.Advanced_AuthorList_AuthorProfile[i] = CreateEmptyAuthorProfile();
                }
                else
                {
                    var workType = CreateEmptyWorkType();
                    workType.optionItem = GetOptionalItems(items[i], workType.optionItem.Length);
                    settings.Advanced_WorktypeList_WorkTypeID[i] = items[i].Keyword;
                    settings.Advanced_WorktypeList_WorkType[i] = workType;
                }
            }
        }

        /// <summary>
        /// Position of the keyword in the list on the device, or null; ignores case where the
        /// device stores keywords in upper case.
        /// </summary>
        private int? GetWorkflowIndexOfId(DeviceConfigurationWorkflow workflow, DeviceTypeEnum deviceType, OlympusDsDeviceSettings deviceSettings, string id)
        {
            var comparison = _workflowValidationSettings.GetIsKeywordUppercaseOnDevice(deviceType, workflow.KeywordType)
                             ? StringComparison.OrdinalIgnoreCase
                             : StringComparison.Ordinal;
            var index = Array.FindIndex(ReadKeywords(deviceSettings.OADvrSettings, workflow.KeywordType), keyword => string.Equals(keyword, id, comparison));
            return index < 0 ? null : index;
        }
    }
}
