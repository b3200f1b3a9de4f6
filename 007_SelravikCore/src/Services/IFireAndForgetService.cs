/*
 * Contract for starting work that receives a TService without the caller awaiting it.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public interface IFireAndForgetService<TService>
{
    void FireAndForget(Func<TService, Task> action);
}
