/*
 * Sets HTTP Basic authentication on request headers by Base64-encoding the UTF-8 bytes of a
 * credentials string; the two-argument overload joins user name and password with a colon first.
 */
using System.Net.Http.Headers;
using System.Text;

namespace Selravik.Core.Extensions
{
    public static class HttpHeaderExtensions
    {
        public static void AddBasicAuthenticationHeader(this HttpRequestHeaders httpHeaders, string credentials)
        {
            var credentialsAsBase64 = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
            // Assigning the property replaces any Authorization value already present, so a second
            // call keeps only the last credentials.
            httpHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentialsAsBase64);
        }

        public static void AddBasicAuthenticationHeader(this HttpRequestHeaders httpHeaders, string userName, string password)
        {
            AddBasicAuthenticationHeader(httpHeaders, userName + ":" + password);
        }
    }
}
