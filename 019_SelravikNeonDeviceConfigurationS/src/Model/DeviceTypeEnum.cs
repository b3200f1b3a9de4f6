// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// The numbers are explicit and may be stored, so existing values must not be renumbered. The
    /// range starts at 1.
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// PhilipsDpm8000 is Pocket Memo 8000/7400
        /// </summary>
        // ReSharper disable once InconsistentNaming
        PhilipsDpm8000 = 1,
        /// <summary>
        /// PhilipsDpm8200 is Pocket Memo 8200
        /// </summary>
        // ReSharper disable once InconsistentNaming
        PhilipsDpm8200 = 2,
        /// <summary>
        /// PhilipsDpm8500 is Pocket Memo 8500
        /// </summary>
        // ReSharper disable once InconsistentNaming
        PhilipsDpm8500 = 3,

        OlympusDs9000 = 4,
        OlympusDs9500 = 5,
        OMSystemDs9100 = 6,
    }
}
