/*
 * Formats HTTP requests and responses as one-line log text: status code or method, reason phrase
 * or URI, version, and then every message and content header inside braces, with Authorization
 * values masked. Both public methods hand their two header collections to DumpHeaders, passing
 * null for the content headers when there is no content.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Selravik.Neon.Client.Core.Extensions;

public static class HttpLoggingExtensions
{
    /// <summary>
    /// Values of these header names are written as "***". The set uses the default string comparer,
    /// so a name must match exactly, including case.
    /// </summary>
    private static readonly HashSet<string> s_escapedHeaders = new()
    {
        "Authorization"
    };

    public static string ToLogMessage(this HttpResponseMessage response)
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("StatusCode: ");
        sb.Append((int)response.StatusCode);
        sb.Append(", ReasonPhrase: '");
        sb.Append(response.ReasonPhrase ?? "<null>");
        sb.Append("', Version: ");
        sb.Append(response.Version);
        sb.Append(", Headers: ");
        sb.Append(
            DumpHeaders(
                response.Headers,
                response.Content == null ? null : response.Content.Headers
            )
        );

        return sb.ToString();
    }

    public static string ToLogMessage(this HttpRequestMessage request)
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("Method: ");
        sb.Append(request.Method);
        sb.Append(", RequestUri: '");
        sb.Append(request.RequestUri == null ? "<null>" : request.RequestUri.ToString());
        sb.Append("', Version: ");
        sb.Append(request.Version);
        sb.Append(", Headers: ");
        sb.Append(
            DumpHeaders(
                request.Headers,
                request.Content == null ? null : request.Content.Headers
            )
        );

        return sb.ToString();
    }

    /// <summary>
    /// Null collections are skipped. A header with several values produces one "Key: value" entry
    /// for each value.
    /// </summary>
    private static string DumpHeaders(params HttpHeaders[] headers)
    {
        var sb = new StringBuilder();

        var separator = ", ";

        sb.Append("{ ");

        for (var i = 0; i < headers.Length; i++)
        {
            var header = headers[i];

            if (header != null)
            {
                foreach (var kvp in header)
                {
                    var isHeaderEscaped = s_escapedHeaders.Contains(kvp.Key);

                    foreach (var value in kvp.Value)
                    {
                        sb.Append(kvp.Key);
                        sb.Append(": ");
                        sb.Append(isHeaderEscaped ? "***" : value);
                        sb.Append(separator);
                    }
                }
            }
        }

        // The trailing separator is removed only when at least one entry was written. With no
        // entries the builder holds just "{ ", whose length 2 is not above 2, and the result is "{
        // }". With one header "Accept: x", the text "{ Accept: x, " loses its final ", " and
        // becomes "{ Accept: x }".
        if (sb.Length > separator.Length)
        {
            sb.Remove(sb.Length - separator.Length, separator.Length);
        }

        sb.Append(" }");

        return sb.ToString();
    }
}
