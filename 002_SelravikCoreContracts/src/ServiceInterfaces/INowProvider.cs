/*
 * Supplies the current UTC time both as a DateTimeOffset and as a DateTime without an offset.
 */
using System;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface INowProvider
    {
        DateTimeOffset GetUtcNow();
        DateTime GetUtcNowWithoutOffset();
    }
}
