using System;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface INowProvider
    {
        DateTimeOffset GetUtcNow();
        /// <summary>
        /// Gives the same instant as GetUtcNow, but as a plain DateTime.
        /// </summary>
        DateTime GetUtcNowWithoutOffset();
    }
}
