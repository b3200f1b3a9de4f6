using System;
using interop.OlyAudCom;

namespace Selravik.Neon.Client.Hardware.Olympus.Helpers
{
    /// <summary>
    /// The progress sink handed to the SDK for a firmware update or a file operation; raises its
    /// callbacks as events.
    /// </summary>
    public class OlympusProgressEvent : IOAProgressNotify
    {
        public event EventHandler<OlympusProgressEventArgs> OnProgress;
        public event EventHandler OnCompleted;
        public event EventHandler<int> OnFailed;

        public void Progress(int percent, bool indeterminate) => OnProgress?.Invoke(this, new OlympusProgressEventArgs(percent, indeterminate));

        public void Completed() => OnCompleted?.Invoke(this, EventArgs.Empty);

        public void Failed(int errorCode) => OnFailed?.Invoke(this, errorCode);
    }

    public class OlympusProgressEventArgs : EventArgs
    {
        public OlympusProgressEventArgs(int percent, bool showIndeterminate)
        {
            Percent = percent;
            ShowIndeterminate = showIndeterminate;
        }

        public int Percent { get; }
        public bool ShowIndeterminate { get; }
    }
}
