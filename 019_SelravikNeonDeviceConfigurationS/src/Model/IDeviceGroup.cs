// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface IDeviceGroup
    {
        /// <summary>
        /// Descriptive label used on UI.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Group values apply only to devices of this type.
        /// </summary>
        IDeviceType DeviceType { get; set; }

        int Id { get; set; }
    }
}
