using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Contracts.Types;
using Selravik.Core.Extensions;
using Selravik.Core.Helpers;
using Selravik.Core.Models;

namespace Selravik.Core.Services
{
    /// <inheritdoc />
    public class HttpClientWithLogging : IHttpClientWithLogging
    {
        /// <inheritdoc />
        public HttpClientWithLogging(HttpClient httpClient, IPrivacyLogger logger)
        {
            _httpClient = httpClient;
            _privacyLogger = logger;
        }

        /// <inheritdoc />
        public HttpRequestHeaders DefaultRequestHeaders =>
            _httpClient.DefaultRequestHeaders;

        /// <summary>
        /// Asynchronous send operation that is expecting no response content.
        /// </summary>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="options">The options.</param>
        public async Task SendAsync(HttpMethod method, string path, RequestOptions? options = null)
        {
            // Using VoidType over Task to have it be consistent to other implementations of the same method.
            await SendAsync<VoidType>(method, path, options: options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting no response content.
        /// </summary>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="content">The object content that should be serialized.</param>
        /// <param name="options">The options.</param>
        public async Task SendAsync(HttpMethod method, string path, object content, RequestOptions? options = null)
        {
            // Using VoidType over Task to have it be consistent to other implementations of the same method.
            await SendAsync<VoidType>(method, path, content, options: options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting no response content.
        /// </summary>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="serializedContent">The serialized HTTP content.</param>
        /// <param name="options">The options.</param>
        public async Task SendAsync(HttpMethod method, string path, string? serializedContent, RequestOptions? options = null)
        {
            // Using VoidType over Task to have it be consistent to other implementations of the same method.
            await SendAsync<VoidType>(method, path, serializedContent, options: options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting a response content of type T.
        /// </summary>
        /// <typeparam name="T">The response content type.</typeparam>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="options">The options.</param>
        /// <returns>The response as type T.</returns>
        public async Task<T> SendAsync<T>(HttpMethod method, string path, RequestOptions? options = null)
        {
            // Passing content by name selects the HttpContent overload, because a null literal
            // would otherwise be ambiguous between the overloads.
            return await SendAsync<T>(method, path, content: null, logContent: null, options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting a response content of type T.
        /// </summary>
        /// <typeparam name="T">The response content type.</typeparam>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="content">The object content that should be serialized.</param>
        /// <param name="options">The options.</param>
        /// <returns>The response as type T.</returns>
        public async Task<T> SendAsync<T>(HttpMethod method, string path, object? content, RequestOptions? options = null)
        {
            // Objects are always serialized with camel-case property names; a null object goes
            // through the same serializer.
            return await SendAsync<T>(method, path, GetSerializedContent(content, new SerializationOptions { UseCamelCasePropertyNames = true }), options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting a response content of type T.
        /// </summary>
        /// <typeparam name="T">The response content type.</typeparam>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="httpContent">The HTTP content.</param>
        /// <param name="options">The options.</param>
        /// <returns>The response as type T.</returns>
        public async Task<T> SendAsync<T>(HttpMethod method, string path, HttpContent? httpContent, RequestOptions? options = null)
        {
            return await SendAsync<T>(method, path, httpContent, logContent: null, options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting no response content.
        /// </summary>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="stringContent">The content that should be serialized.</param>
        /// <param name="options">The options.</param>
        public async Task SendAsync(HttpMethod method, string path, StringContent stringContent, RequestOptions? options = null)
        {
            // The body is read up front so it can be logged; the same StringContent is still the
            // one that gets sent.
            var serializedContent = await stringContent.ReadAsStringAsync();
            var logContentAction = GetLogContentAction(serializedContent, options);

            // Using VoidType over Task to have it be consistent to other implementations of the same method.
            await SendAsync<VoidType>(method, path, stringContent, logContentAction, options);
        }

        /// <summary>
        /// Asynchronous send operation that is expecting a response content of type T.
        /// </summary>
        /// <typeparam name="T">The response content type.</typeparam>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="serializedContent">The serialized HTTP content.</param>
        /// <param name="options">The options.</param>
        /// <returns>The response as type T.</returns>
        public async Task<T> SendAsync<T>(HttpMethod method, string path, string? serializedContent, RequestOptions? options = null)
        {
            // The content is disposed once the request completes; a null payload sends no body.
            using var stringContent = GetStringContent(serializedContent);
            var logContentAction = GetLogContentAction(serializedContent, options);

            return await SendAsync<T>(method, path, stringContent, logContentAction, options);
        }

        /// <summary>
        /// Asynchronous send operation with key value pair object FormUrlEncodedContent that is expecting a response content of type T.
        /// </summary>
        /// <typeparam name="T">The response content type.</typeparam>
        /// <param name="method">The HTTP method to use.</param>
        /// <param name="path">The path to use. Add a / at the beginning to force it to be relative to the host instead
        /// of relative to the current path, which is taken from the HTTP client configuration.</param>
        /// <param name="content">The FormUrlEncodedContent.</param>
        /// <returns>The response as type T.</returns>
        public async Task<T> SendFormUrlEncodedContentAsync<T>(HttpMethod method, string path, IEnumerable<KeyValuePair<string, string>> content, RequestOptions? options = null)
        {
            // The null-forgiving operator only satisfies the nullable signature of
            // FormUrlEncodedContent.
            using var formUrlEncodedContent = new FormUrlEncodedContent(content!);
            // The log shows the pairs as JSON rather than in their URL-encoded wire form.
            var logContentAction = GetLogContentAction(GetSerializedContent(content), options);

            return await SendAsync<T>(method, path, formUrlEncodedContent, logContentAction, options);
        }


        private async Task<T> SendAsync<T>(HttpMethod method, string path, HttpContent? content, Action? logContent, RequestOptions? options)
        {
            // BaseAddress must be set on the client or this throws. How path joins to it is
            // decided by Append.
            var requestUri = _httpClient.BaseAddress!.Append(path);
            using var request = new HttpRequestMessage(method, requestUri);

            // The request takes the content, and disposing the request also disposes the content,
            // so the callers' using blocks dispose it a second time.
            request.Content = content;

            _privacyLogger.LogInformation($"{method} {request.RequestUri}");
            // The body is logged after the request line and before sending, so it appears even
            // when the send throws.
            logContent?.Invoke();

            using var response = await _httpClient.SendAsync(request);

            // The body is always read as a string, even on failure, so it can be logged before the
            // status is checked.
            var responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var logMessage = $"{method} {request.RequestUri} completed successfully with status {(int)response.StatusCode} {response.ReasonPhrase}." +
                    $"{Environment.NewLine}";

                LogSuccessfulResponse(logMessage, responseContent, options);
            }
            else
            {
                var logMessage = $"{method} {request.RequestUri} failed with status: {response.StatusCode} ({(int)response.StatusCode})." +
                    $"{Environment.NewLine}";

                LogFailedResponse(logMessage, responseContent);

                // This runs first, so the redirect-specific message takes precedence over the
                // generic failure exception.
                MaybeThrowDetailedException(requestUri, response);

                throw new HttpRequestFailedException(response, logMessage + " see log for more details");
            }

            if (typeof(T) == typeof(VoidType))
            {
                // VoidType callers discard the result, so no deserialization is attempted and the
                // response body is ignored.
                return default!;
            }
            else if (typeof(T) == typeof(StringResponse))
            {
                return (T)(object)new StringResponse(responseContent, response);
            }
            else
            {
                // Any other T is deserialized from JSON; how empty or invalid bodies are handled
                // is up to JsonHelper.
                return JsonHelper.DeserializeObjectWithLogging<T>(responseContent, _privacyLogger);
            }
        }

        private static StringContent? GetStringContent(string? serializedContent)
        {
            if (serializedContent == null)
            {
                return null;
            }

            // The body is always labelled as UTF-8 JSON, even when the caller passes a
            // pre-serialized string.
            return new StringContent(serializedContent, System.Text.Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Serializes the content into a JSON string.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="options">The serialization options.</param>
        /// <returns></returns>
        public string GetSerializedContent(object? content, SerializationOptions? options = null)
        {
            return JsonHelper.SerializeToJson(content, options);
        }


        private void LogSuccessfulResponse(string message, string responseContent, RequestOptions? options)
        {
            // After this assignment options is never null, so the null-conditional operators below
            // only add safety.
            options ??= RequestOptions.Default;

            if (options?.ResponseIsConfidential == true)
            {
                _privacyLogger.LogSensitiveInformation(message + "Response: <encrypted>", "Response: " + responseContent);
            }
            else if (options?.ResponseIsTruncated == true)
            {
                // Truncated responses are cut to 50 characters by ToStringForLogging.
                _privacyLogger.LogInformation(message + "Response: " + responseContent.ToStringForLogging(50));
            }
            else
            {
                _privacyLogger.LogInformation(message + "Response: " + responseContent);
            }
        }

        private void LogFailedResponse(string message, string responseContent)
        {
            // Failed responses are always logged in full at warning level, even when
            // ResponseIsConfidential is set.
            _privacyLogger.LogWarning(message + "Response: " + responseContent);
        }

        private void MaybeThrowDetailedException(Uri requestUri, HttpResponseMessage response)
        {
            // A request URI that differs from the original means a redirect was followed. A 401
            // with the client's default Authorization missing on the final request points to the
            // header having been dropped on redirect.
            if (requestUri != response.RequestMessage!.RequestUri && // unresolved redirect
                response.StatusCode == System.Net.HttpStatusCode.Unauthorized &&
                _httpClient.DefaultRequestHeaders.Authorization != null &&
                response.RequestMessage!.Headers.Authorization == null)
            {
                // The Authorization header is missing after a redirect is concluded. This normally happens when the redirect occurs.
                throw new HttpRequestFailedException(response, $"Unauthorized because the Authorization Header is missing after redirect (redirect url was {response.RequestMessage.RequestUri}).");
            }
        }

        private Action GetLogContentAction(string serializedContent, RequestOptions? options)
        {
            // Logging is deferred into an action so the caller decides when it happens, right
            // after the request line.
            return new Action(() =>
            {
                // Empty or null bodies produce no log entry.
                if (string.IsNullOrEmpty(serializedContent))
                {
                    return;
                }

                options ??= RequestOptions.Default;

                if (options?.RequestIsConfidential == true)
                {
                    _privacyLogger.LogSensitiveInformation("HttpContent: <encrypted>", serializedContent);
                }
                else
                {
                    _privacyLogger.LogInformation("HttpContent: " + serializedContent);
                }
            });
        }

        private HttpClient _httpClient;
        private IPrivacyLogger _privacyLogger;
    }
}
