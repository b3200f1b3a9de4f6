/*
 * The entry point to the backend: five typed endpoint groups, plus helpers for HTTP verbs that
 * take a path string. Typed overloads return a T.
 */
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Web.Endpoint;

namespace Selravik.Neon.Client.Core.Web
{
    /// <summary>
    /// Two modes: accept only an encrypted API key, or accept either form.
    /// </summary>
    public enum ApiKeyEncryptionMode
    {
        AcceptEncryptedApiKeyOnly,
        AcceptEncryptedOrDecryptedApiKey,
    }

    public interface IWebClient
    {
        IDeviceEndpoint Device { get; }
        IFirmwareEndpoint Firmware { get; }
        IJobImportEndpoint JobImport { get; }
        ISettingsEndpoint Settings { get; }
        IDeviceConfigurationEndpoint DeviceConfiguration { get; }

        Task DeleteAsync(string path);

        Task<T> GetAsync<T>(string path);

        Task<WebFileStream> GetStreamAsync(string path);

        Task PostAsync(string path, object content);

        Task<T> PostAsync<T>(string path, object content);

        Task PutAsync(string path, object content);

        /// <summary>
        /// The content parameter defaults to null, so a request without a body needs only the
        /// method and the path.
        /// </summary>
        Task SendAsync(System.Net.Http.HttpMethod method, string path, System.Net.Http.HttpContent content = null);

        Task<T> SendAsync<T>(System.Net.Http.HttpMethod method, string path, System.Net.Http.HttpContent content = null);
    }
}
