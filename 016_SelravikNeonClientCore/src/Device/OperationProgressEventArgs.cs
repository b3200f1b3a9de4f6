namespace Selravik.Neon.Client.Core.Device
{
    /// <summary>
    /// Progress information of a device operation (i.e. firmware update, file copy).
    /// If <see cref="ShowIndeterminate"/> is true, value any value of <see cref="Percent"/> is meaningless.
    /// </summary>
    public class OperationProgressEventArgs : DeviceEventArgs
    {
        /// <summary>
        /// Percent is stored as given and is not clamped to 0..100 here.
        /// </summary>
        public OperationProgressEventArgs(IDevice device, int percent, int total, bool showIndeterminate)
            : base(device)
        {
            Percent = percent;
            Total = total;
            ShowIndeterminate = showIndeterminate;
        }

        /// <summary>
        /// Progress in percent (0..100%)
        /// </summary>
        public int Percent { get; }

        public int Total { get; }

        /// <summary>
        /// indicates that the progress is indeterminate due to the fact that some operations still have to be completed before the total progress is known
        /// </summary>
        public bool ShowIndeterminate { get; }
    }
}
