/*
 * A single shared IDisposable whose Dispose does nothing, for places that need a disposable but
 * have nothing to release.
 */
using System;

namespace Selravik.Core.Helpers
{
    public static class Disposable
    {
        /// <summary>
        /// Does nothing when disposed.
        /// </summary>
        public static IDisposable Empty { get; } = new EmptyDisposable();

        private sealed class EmptyDisposable : IDisposable
        {
            public void Dispose() { }
        }
    }
}
