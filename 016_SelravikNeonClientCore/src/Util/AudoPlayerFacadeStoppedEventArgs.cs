using System;

namespace Selravik.Neon.Client.Core.Util
{
    /// <summary>
    /// Raised when playback stops; Exception is null when it ended normally.
    /// </summary>
    public class AudoPlayerFacadeStoppedEventArgs : EventArgs
    {
        public AudoPlayerFacadeStoppedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
