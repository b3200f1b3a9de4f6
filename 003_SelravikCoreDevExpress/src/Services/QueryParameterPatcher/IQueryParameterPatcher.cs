/*
 * Turns one operation and value pair into a patched pair, or null.
 */
using Selravik.Core.DevExpress.Models;

namespace Selravik.Core.DevExpress.Services.QueryParameterPatcher;

public interface IQueryParameterPatcher<T>
{
    ValueBuilderParameter? PatchQueryParameter(ValueBuilderParameter parameter);
}
