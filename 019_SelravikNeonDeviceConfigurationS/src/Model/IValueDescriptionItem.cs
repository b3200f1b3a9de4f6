// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// One selectable value with its caption and display options, such as a dropdown choice.
    /// </summary>
    public interface IValueDescriptionItem
    {
        string Caption { get; }

        object Value { get; }

        ValueDescriptionItemOptions Options { get; }
    }
}
