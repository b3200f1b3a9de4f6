// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public enum SectionEnum
    {
        /// <summary>
        /// Names are matched by convention after removing underscores, so renaming a member can
        /// break that matching.
        /// </summary>
        Recording = 0,
        Security = 1,
        Device = 2,
        Keywords = 3,
        Buttons = 4,
        Display = 5,
        // some view components and a logic uses this enum in combination to Model using ToString();
        // hence the Reader and Writer contracts come with a protected protected IDictionary<ConfigurationEntryIds, IConfigurationEntryReaderWriter<T>> 
        // that is mostly working by convention on parsing whatever FooBar.Replace("_","") into enums.
        Workflow = 6
    }
}
