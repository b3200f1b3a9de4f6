using System;
using System.Linq;

namespace Selravik.Core.Extensions;

public static class UriExtensions
{
    public static Uri Append(this Uri uri, params string[] paths)
    {
        return new Uri(paths.Aggregate(uri?.AbsoluteUri ?? "",
            (current, path) =>
            {
                return $"{current.TrimEnd('/')}/{path.TrimStart('/')}".TrimStart('/');
            }));
    }

    /// <summary>
    /// Appends the given uri to the current uri.
    /// </summary>
    /// <param name="uri">An absolute uri.</param>
    /// <param name="relativeUri">An uri relative to the <see cref="uri">absolut uri</see></param>
    /// <returns></returns>
    public static Uri Append(this Uri uri, Uri relativeUri)
    {
        // The relative uri's text is appended as a single segment string.
        return Append(uri, relativeUri.ToString());
    }
}
