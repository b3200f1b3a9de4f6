using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Models;

namespace Selravik.Core.Services;


/// <summary>
/// HTTP client that logs its calls. Paths are relative and resolved by the implementation. The
/// typed overloads deserialize the response into T, and the untyped ones return no body. The
/// overloads differ only in how the request body is supplied: none, an object to serialize,
/// pre-serialized text, or ready-made content.
/// </summary>
public interface IHttpClientWithLogging
{
    /// <summary>
    /// Headers set here are sent with every request made through this client.
    /// </summary>
    HttpRequestHeaders DefaultRequestHeaders { get; }

    /// <summary>
    /// Sends an asynchronous HTTP request.
    /// </summary>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="options">
    /// An optional object containing additional options for the HTTP request.
    /// This may include options such as content type, extra headers, and more.
    /// </param>
    /// <returns>A task that represents the asynchronous HTTP operation.</returns>
    Task SendAsync(HttpMethod method, string path, RequestOptions? options = null);

    /// <summary>
    /// Sends an asynchronous HTTP request with serialized content.
    /// </summary>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="content">The object to be serialized and used as the content of the HTTP request.</param>
    /// <param name="options">
    /// An optional object containing additional options for the HTTP request.
    /// This may include options such as content type, extra headers, and more.
    /// </param>
    /// <returns>A task that represents the asynchronous HTTP operation.</returns>
    Task SendAsync(HttpMethod method, string path, object content, RequestOptions? options = null);

    /// <summary>
    /// Sends an asynchronous HTTP request with serialized content.
    /// </summary>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="serializedContent">The serialized content to be used as the content of the HTTP request.</param>
    /// <param name="options">
    /// An optional object containing additional options for the HTTP request.
    /// This may include options such as content type, extra headers, and more.
    /// </param>
    /// <returns>A task that represents the asynchronous HTTP operation.</returns>
    Task SendAsync(HttpMethod method, string path, string serializedContent, RequestOptions? options = null);
        
    /// <summary>
    /// Sends the given StringContent as it is, with no extra serialization, for callers that need
    /// full control over encoding and media type.
    /// </summary>
    Task SendAsync(HttpMethod method, string path, StringContent stringContent, RequestOptions? options = null);
        
    /// <summary>
    /// Sends an asynchronous HTTP request and returns an instance of <see cref="T"/>
    /// </summary>
    /// <typeparam name="T">The type of the content in the HTTP response.</typeparam>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="options">
    /// An optional object containing additional options for the HTTP request.
    /// This may include options such as content type, extra headers, and more.
    /// </param>
    /// <returns>A task that represents the asynchronous HTTP operation. The task result contains the response as an instance of <see cref="T"/>.</returns>
    Task<T> SendAsync<T>(HttpMethod method, string path, RequestOptions? options = null);

    /// <summary>
    /// Sends an asynchronous HTTP request with serialized content and returns an instance of <see cref="T"/>.
    /// </summary>
    /// <typeparam name="T">The type of the content in the HTTP response.</typeparam>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="content">The object to be serialized and used as the content of the HTTP request.</param>
    /// <param name="options">
    /// An optional object containing additional options for the HTTP request.
    /// This may include options such as content type, extra headers, and more.
    /// </param>
    /// <returns>A task that represents the asynchronous HTTP operation. The task result contains the response as an instance of <see cref="T"/>.</returns>
    Task<T> SendAsync<T>(HttpMethod method, string path, object content, RequestOptions? options = null);
    
    /// <summary>
    /// Sends an asynchronous HTTP request with serialized content and returns an instance of <see cref="T"/>.
    /// </summary>
    /// <typeparam name="T">The type of the content in the HTTP response.</typeparam>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="serializedContent">The serialized content to be used as the content of the HTTP request.</param>
    /// <param name="options">
    /// An optional object containing additional options for the HTTP request.
    /// This may include options such as content type, extra headers, and more.
    /// </param>
    /// <returns>A task that represents the asynchronous HTTP operation. The task result contains the response as an instance of <see cref="T"/>.</returns>
    Task<T> SendAsync<T>(HttpMethod method, string path, string serializedContent, RequestOptions? options = null);
    
    /// <summary>
    /// Sends any HttpContent as it is, such as multipart or stream content, and deserializes the
    /// response into T.
    /// </summary>
    Task<T> SendAsync<T>(HttpMethod method, string path, HttpContent httpContent, RequestOptions? options = null);


    /// <summary>
    /// Serializes an object to a content string using the provided serialization options.
    /// </summary>
    /// <param name="content">The object to be serialized.</param>
    /// <param name="options">
    /// An optional object containing additional options for the serialization.
    /// This may include options such as naming convention, indentation, and more.
    /// </param>
    /// <returns>A string containing the serialized representation of the input object.</returns>
    string GetSerializedContent(object content, SerializationOptions? options = null);


    /// <summary>
    /// Sends an asynchronous HTTP request with URL-encoded form data and returns the response.
    /// </summary>
    /// <typeparam name="T">The type to which the HTTP response content should be deserialized.</typeparam>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="path">The path component of the URI for the request.</param>
    /// <param name="content">The form data to be sent as URL-encoded content.</param>
    /// <param name="options">Optional additional request settings.</param>
    /// <returns>
    /// A task that represents the asynchronous HTTP operation.
    /// The task result contains the deserialized HTTP response of type <typeparamref name="T"/>.
    /// </returns>
    /// <remarks>
    /// This method is suitable for OAuth 2.0 token exchange (authorization code, refresh token),
    /// OpenID Connect userinfo requests, and other RFC-compliant APIs that require
    /// <c>application/x-www-form-urlencoded</c> request bodies.
    /// <para>
    /// All values are URL-encoded automatically via <see cref="System.Net.Http.FormUrlEncodedContent"/>.
    /// No additional serialization formatting is applied.
    /// </para>
    /// </remarks>
    Task<T> SendFormUrlEncodedContentAsync<T>(
        HttpMethod method,
        string path,
        IEnumerable<KeyValuePair<string, string>> content,
        RequestOptions? options = null);
}
