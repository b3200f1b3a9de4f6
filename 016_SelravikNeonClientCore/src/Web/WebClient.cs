using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Web.Endpoint;
using Selravik.Neon.Web.Contracts.Errors;

namespace Selravik.Neon.Client.Core.Web
{
    /// <summary>
    /// Calls the Neon server at the ServerUrl setting. The ApiKey setting (clear text or encrypted,
    /// as the encryption mode allows) goes in the Authorization header as "ApiKey &lt;key&gt;";
    /// both settings are read on every call. Bodies are JSON. An error answer carries
    /// {"errorType": name, "args": [...]} and is raised as NeonWebException.
    /// </summary>
    public class WebClient : IWebClient
    {
        public const string AuthorizationScheme = "ApiKey";

        private readonly HttpClient _httpClient;
        private readonly ISettingsManager _settingsManager;
        private readonly ILogger _logger;
        private readonly IApiKeyEncryptionService _apiKeyEncryptionService;
        private readonly Func<ApiKeyEncryptionMode> _apiKeyEncryptionMode;

        public WebClient(HttpClientHandler httpClientHandler, ISettingsManager settingsManager, ILogger logger,
            IApiKeyEncryptionService apiKeyEncryptionService, Func<ApiKeyEncryptionMode> apiKeyEncryptionMode)
        {
            _httpClient = new HttpClient(httpClientHandler);
            _settingsManager = settingsManager;
            _logger = logger;
            _apiKeyEncryptionService = apiKeyEncryptionService;
            _apiKeyEncryptionMode = apiKeyEncryptionMode;
            Device = new DeviceEndpoint(this);
            Firmware = new FirmwareEndpoint(this);
            JobImport = new JobImportEndpoint(this);
            Settings = new SettingsEndpoint(this);
            DeviceConfiguration = new DeviceConfigurationEndpoint(this);
        }

        public IDeviceEndpoint Device { get; }
        public IFirmwareEndpoint Firmware { get; }
        public IJobImportEndpoint JobImport { get; }
        public ISettingsEndpoint Settings { get; }
        public IDeviceConfigurationEndpoint DeviceConfiguration { get; }

        public static string GetServerUrl(ISettingsManager settingsManager)
        {
            return settingsManager.GetSetting<string>(SettingsKey.ServerUrl);
        }

        public Task DeleteAsync(string path) => SendAsync(HttpMethod.Delete, path);

        public Task<T> GetAsync<T>(string path) => SendAsync<T>(HttpMethod.Get, path);

        public async Task<WebFileStream> GetStreamAsync(string path)
        {
            using (var response = await SendRequestAsync(HttpMethod.Get, path, null))
            {
                return new WebFileStream(await response.Content.ReadAsByteArrayAsync(), response.Content.Headers.ContentDisposition);
            }
        }

        public Task PostAsync(string path, object content) => SendAsync(HttpMethod.Post, path, ToJsonContent(content));

        public Task<T> PostAsync<T>(string path, object content) => SendAsync<T>(HttpMethod.Post, path, ToJsonContent(content));

        public Task PutAsync(string path, object content) => SendAsync(HttpMethod.Put, path, ToJsonContent(content));

        public async Task SendAsync(HttpMethod method, string path, HttpContent content = null)
        {
            using (await SendRequestAsync(method, path, content))
            {
            }
        }

        public async Task<T> SendAsync<T>(HttpMethod method, string path, HttpContent content = null)
        {
            using (var response = await SendRequestAsync(method, path, content))
            {
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }

        private static HttpContent ToJsonContent(object content)
        {
            return content == null ? null : new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
        }

        private string GetApiKey()
        {
            var apiKey = _settingsManager.GetSetting<string>(SettingsKey.ApiKey);
            return _apiKeyEncryptionMode() == ApiKeyEncryptionMode.AcceptEncryptedApiKeyOnly
                ? _apiKeyEncryptionService.Decrypt(apiKey ?? "")
                : _apiKeyEncryptionService.GetApiKeyInClearText(apiKey);
        }

        private async Task<HttpResponseMessage> SendRequestAsync(HttpMethod method, string path, HttpContent content)
        {
            var request = new HttpRequestMessage(method, new Uri(new Uri(GetServerUrl(_settingsManager).TrimEnd('/') + "/"), path))
            {
                Content = content
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AuthorizationScheme, GetApiKey());
            _logger?.Debug(request.ToLogMessage());

            HttpResponseMessage response;
            try
            {
                response = await _httpClient.SendAsync(request);
            }
            catch (Exception e)
            {
                throw new NeonWebException(ErrorType.NetworkCommunicationError, $"{method} {request.RequestUri} failed: {e.Message}", e);
            }
            finally
            {
                request.Dispose();
            }

            _logger?.Debug(response.ToLogMessage());
            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            using (response)
            {
                var body = await response.Content.ReadAsStringAsync();
                var errorType = ErrorType.DefaultError;
                object[] args = null;
                try
                {
                    var error = JObject.Parse(body);
                    errorType = error["errorType"]?.ToObject<ErrorType>() ?? errorType;
                    args = error["args"]?.ToObject<object[]>();
                }
                catch (JsonException)
                {
                    // not an error answer of the server (e.g. a proxy page): DefaultError
                }
                throw new NeonWebException(errorType, $"{method} {response.RequestMessage?.RequestUri} failed with {(int)response.StatusCode} {response.ReasonPhrase}: {errorType}", args: args);
            }
        }
    }
}
