/*
 * Wraps Guid creation behind a single NewGuid method that returns a System.Guid.
 */
using System;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface IGuidHelper
    {
        Guid NewGuid();
    }
}
