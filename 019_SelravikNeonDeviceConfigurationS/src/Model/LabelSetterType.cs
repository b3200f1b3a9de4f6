// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public enum LabelSetterType
    {
        /// <summary>
        /// Tells whether a label belongs to a control or to a dropdown item.
        /// </summary>
        ControlLabel = 0,
        DropDownItem = 1,
    }
}
