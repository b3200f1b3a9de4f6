/*
 * Declares per-device limits used to validate keywords: how many items, how long they may be,
 * whether spaces are allowed, which characters are allowed, and whether the device uppercases
 * them, plus separate limits for optional items. Every member except GetKeywordsCount also depends
 * on the keyword type.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Services
{
    public interface IWorkflowValidationSettings
    {
        int GetMaximumItemsCount(DeviceTypeEnum deviceType, KeywordType keywordType);
        (int MaximumLength, bool AreSpacesAllowed) GetMaximumKeywordLength(DeviceTypeEnum deviceType, KeywordType keywordType);
        int GetKeywordsCount(DeviceTypeEnum deviceType);
        string GetAllowedKeywordCharacters(DeviceTypeEnum deviceType, KeywordType keywordType);
        bool GetIsKeywordUppercaseOnDevice(DeviceTypeEnum deviceType, KeywordType keywordType);

        int GetMaximumOptionalItemsCount(DeviceTypeEnum deviceType, KeywordType keywordType);
        int GetMaximumOptionalItemLength(DeviceTypeEnum deviceType, KeywordType keywordType);
        string GetAllowedOptionalItemCharacters(DeviceTypeEnum deviceType, KeywordType keywordType);
    }
}
