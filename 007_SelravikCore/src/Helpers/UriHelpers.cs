/*
 * Normalises URI strings so a root-only URI ends with a slash and a longer path has none, and
 * joins a base and a relative part with exactly one slash between them.
 */
using System;
using System.Linq;

namespace Selravik.Core.Helpers
{
    public static class UriHelpers
    {
        public static Uri CreateUriEndingWithPath(string uri)
        {
            bool hasOnlyRootPath() => new UriBuilder(uri).Path == "/";

            if (hasOnlyRootPath())
            {
                if (uri.Last() != '/')
                    uri = uri + '/';
            }
            else
                uri = uri.TrimEnd('/');

            return new UriBuilder(uri).Uri;
        }

        public static Uri CreateUri(string baseUri, string relativeUri)
        {
            var uriBuilder = new UriBuilder(baseUri.TrimEnd('/') + "/" + relativeUri.Trim('/'));
            if (!string.IsNullOrEmpty(uriBuilder.Path))
                uriBuilder.Path = uriBuilder.Path.TrimEnd('/');
            return uriBuilder.Uri;
        }
    }
}
