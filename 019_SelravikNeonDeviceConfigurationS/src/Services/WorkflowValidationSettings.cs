/*
 * Supplies per-model limits for workflow keywords: how many keywords and items are allowed, their
 * length, permitted characters, uppercase display, and optional-item rules. Models fall into a
 * DPM8000/8200/8500 family and a DS9000/9500/9100 family. Most methods switch on the device type
 * and throw ArgumentOutOfRangeException for any other model. The three optional-item methods
 * instead go through HasOptionalItemSupport. They yield non-zero or non-null values only for job
 * types on the DS family, and never throw.
 */
using System;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Services
{
    public class WorkflowValidationSettings : IWorkflowValidationSettings
    {
        /// <summary>
        /// Each set holds lowercase letters only. The DS job-type set is the author set plus hyphen
        /// and space, and the optional-item set adds a comma to that.
        /// </summary>
        internal const string PhilipsAllowedCharacters = "abcdefghijklmnopqrstuvwxyz0123456789 ._-+*ç&/éà@#öäü";
        internal const string OlympusAllowedAuthorCharacters = "abcdefghijklmnopqrstuvwxyz0123456789_";
        internal const string OlympusAllowedJobTypeCharacters = "abcdefghijklmnopqrstuvwxyz0123456789_- ";
        internal const string OlympusAllowedOptionalItemCharacters = "abcdefghijklmnopqrstuvwxyz0123456789_- ,";

        /// <summary>
        /// Item limits per model: 40 for every keyword type on the DPM8000/8200/8500 family, 10
        /// authors or 20 job types on the DS9000/9500/9100 family.
        /// </summary>
        public int GetMaximumItemsCount(DeviceTypeEnum deviceType, KeywordType keywordType)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.PhilipsDpm8000:
                case DeviceTypeEnum.PhilipsDpm8200:
                case DeviceTypeEnum.PhilipsDpm8500:
                    return 40;

                case DeviceTypeEnum.OlympusDs9000:
                case DeviceTypeEnum.OlympusDs9500:
                case DeviceTypeEnum.OMSystemDs9100:
                    switch (keywordType)
                    {
                        case KeywordType.Author:
                            return 10;
                        case KeywordType.JobType:
                            return 20;
                        // On the DS family any keyword type other than Author or JobType throws,
                        // while the DPM family returns 40 without looking at the keyword type.
                        default:
                            throw new ArgumentOutOfRangeException(nameof(keywordType), keywordType, null);
                    }

                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, null);
            }
        }

        public (int MaximumLength, bool AreSpacesAllowed) GetMaximumKeywordLength(DeviceTypeEnum deviceType, KeywordType keywordType)
        {
            // The length depends only on the device family, and an unknown device throws before
            // the keyword type is looked at.
            var maximumLength = deviceType switch
            {
                DeviceTypeEnum.PhilipsDpm8000 => 29,
                DeviceTypeEnum.PhilipsDpm8200 => 29,
                DeviceTypeEnum.PhilipsDpm8500 => 29,
                DeviceTypeEnum.OlympusDs9000 => 16,
                DeviceTypeEnum.OlympusDs9500 => 16,
                DeviceTypeEnum.OMSystemDs9100 => 16,
                _ => throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, null)
            };

            // Only JobType allows spaces. For example, DS9500 with Author gives (16, false) and
            // with JobType gives (16, true).
            return keywordType switch
            {
                KeywordType.JobType => (maximumLength, true),
                _ => (maximumLength, false)
            };
        }

        /// <summary>
        /// Unlike the other limits, this one does not depend on keyword type.
        /// </summary>
        public int GetKeywordsCount(DeviceTypeEnum deviceType)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.PhilipsDpm8000:
                case DeviceTypeEnum.PhilipsDpm8200:
                case DeviceTypeEnum.PhilipsDpm8500:
                    return 4;

                case DeviceTypeEnum.OlympusDs9000:
                case DeviceTypeEnum.OlympusDs9500:
                case DeviceTypeEnum.OMSystemDs9100:
                    return 2;

                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, null);
            }
        }

        /// <summary>
        /// The DPM8000/8200/8500 family shares one set for all keyword types, including space and
        /// accented letters.
        /// </summary>
        public string GetAllowedKeywordCharacters(DeviceTypeEnum deviceType, KeywordType keywordType)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.PhilipsDpm8000:
                case DeviceTypeEnum.PhilipsDpm8200:
                case DeviceTypeEnum.PhilipsDpm8500:
                    return WorkflowValidationSettings.PhilipsAllowedCharacters;

                case DeviceTypeEnum.OlympusDs9000:
                case DeviceTypeEnum.OlympusDs9500:
                case DeviceTypeEnum.OMSystemDs9100:
                    // On the DS family, authors may not contain hyphen or space, while job types
                    // may.
                    switch (keywordType)
                    {
                        case KeywordType.Author:
                            return WorkflowValidationSettings.OlympusAllowedAuthorCharacters;

                        case KeywordType.JobType:
                            return WorkflowValidationSettings.OlympusAllowedJobTypeCharacters;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(keywordType), keywordType, null);
                    }

                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, null);
            }
        }

        public bool GetIsKeywordUppercaseOnDevice(DeviceTypeEnum deviceType, KeywordType keywordType)
        {
            // Starts false so that the DPM case can simply break and keep it.
            var isAuthorUppercase = false;
            // The device is checked even when the result will not depend on it, so an unknown
            // device throws for every keyword type.
            switch (deviceType)
            {
                case DeviceTypeEnum.PhilipsDpm8000:
                case DeviceTypeEnum.PhilipsDpm8200:
                case DeviceTypeEnum.PhilipsDpm8500:
                    break;

                case DeviceTypeEnum.OlympusDs9000:
                case DeviceTypeEnum.OlympusDs9500:
                case DeviceTypeEnum.OMSystemDs9100:
                    isAuthorUppercase = true;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceType), deviceType, null);
            }

            // Only Author can be uppercase, so the result is true just for DS-family authors.
            // DS9000 with JobType gives false.
            switch (keywordType)
            {
                case KeywordType.Author:
                    return isAuthorUppercase;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns 0 instead of throwing for an unknown device or keyword type.
        /// </summary>
        public int GetMaximumOptionalItemsCount(DeviceTypeEnum deviceType, KeywordType keywordType) => HasOptionalItemSupport(deviceType, keywordType)
            ? 10
            : 0;

        public int GetMaximumOptionalItemLength(DeviceTypeEnum deviceType, KeywordType keywordType)  => HasOptionalItemSupport(deviceType, keywordType)
            ? 16
            : 0;

        /// <summary>
        /// Returns null, not an empty string, when optional items are unsupported.
        /// </summary>
        public string GetAllowedOptionalItemCharacters(DeviceTypeEnum deviceType, KeywordType keywordType) => HasOptionalItemSupport(deviceType, keywordType)
            ? WorkflowValidationSettings.OlympusAllowedOptionalItemCharacters
            : null;

        /// <summary>
        /// This gate is shared by the three optional-item methods. It combines the device-family
        /// check with keywordType == JobType.
        /// </summary>
        private static bool HasOptionalItemSupport(DeviceTypeEnum deviceType, KeywordType keywordType) => deviceType.In(
                DeviceTypeEnum.OlympusDs9000,
                DeviceTypeEnum.OlympusDs9500,
                DeviceTypeEnum.OMSystemDs9100) &&
            keywordType == KeywordType.JobType;
    }
}
