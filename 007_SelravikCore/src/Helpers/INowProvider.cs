using System;

namespace Selravik.Core.Helpers
{
    /// <summary>
    /// Callers read the clock through this so tests can fix the current time.
    /// </summary>
    public interface INowProvider
    {
        DateTimeOffset GetUtcNow();
        DateTime GetUtcNowWithoutOffset();
    }
}
