/*
 * Kinds of input control through which a configuration entry's value is edited.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Dto
{
    public enum DeviceConfigurationEntryType
    {
        Checkbox = 0,
        Dropdown = 1,
        Inputbox = 2,
    }
}
