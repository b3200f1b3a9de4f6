/*
 * Test doubles shared by the tests. RecordingLogger keeps each entry's level, formatted message
 * and a snapshot of open scopes. FixedOrganization holds a settable organization id for the
 * current context. LocalHttpServer serves loopback HTTP through a handler function and counts the
 * requests it receives.
 */
using Microsoft.Extensions.Logging;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Tests.Base;

/// <summary>Records each entry with the scopes open at that moment.</summary>
public sealed class RecordingLogger<T> : ILogger<T>
{
    /// <summary>
    /// Open scope states in the order they were begun.
    /// </summary>
    private readonly List<object> _scopes = new();
    public List<(LogLevel Level, string Message, object[] Scopes)> Entries { get; } = new();

    public IDisposable BeginScope<TState>(TState state) where TState : notnull
    {
        _scopes.Add(state);
        // Disposing the returned scope removes its state, so later entries no longer carry it.
        return new Scope(() => _scopes.Remove(state));
    }

    public bool IsEnabled(LogLevel logLevel) => true;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        => Entries.Add((logLevel, formatter(state, exception), _scopes.ToArray()));

    private sealed class Scope(Action dispose) : IDisposable
    {
        public void Dispose() => dispose();
    }
}

public sealed class FixedOrganization(OrganizationId? organizationId) : ICurrentOrganizationId
{
    /// <summary>
    /// Throws when no id is set, which the privacy logger test uses for the case without an
    /// organization.
    /// </summary>
    public OrganizationId GetOrganizationIdFromCurrentContext() => organizationId ?? throw new InvalidOperationException();
    /// <summary>
    /// Assigns the primary constructor parameter, so later reads see the new id.
    /// </summary>
    public void SetOrganizationIdInCurrentContext(OrganizationId id) => organizationId = id;
    /// <summary>
    /// True only when an id is set and it is not the system organization.
    /// </summary>
    public bool IsCustomerOrganizationInCurrentContext() => organizationId != null && organizationId != OrganizationId.SystemOrganization;
}

/// <summary>An HTTP server on 127.0.0.1 (free port) answering every request with the handler's status and JSON body.</summary>
public sealed class LocalHttpServer : IDisposable
{
    private readonly System.Net.HttpListener _listener = new();
    private readonly Func<(string Method, string Path, string Body), (int Status, string Body)> _handler;
    private int _requests;

    public LocalHttpServer(Func<(string Method, string Path, string Body), (int Status, string Body)> handler)
    {
        _handler = handler;
        // Binding port 0 lets the system pick a free port; the probe is stopped so HttpListener
        // can take that port.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((System.Net.IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        // HttpListener prefixes must end with a slash.
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        // Starts the serve loop without awaiting it; it runs until the listener closes.
        _ = ServeAsync();
    }

    public string Url { get; }
    public int Requests => _requests;

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            System.Net.HttpListenerContext context;
            // Closing the listener makes GetContextAsync throw, which ends the loop.
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            // The count goes up before the handler runs, so a handler reading Requests sees a
            // count that includes the current request.
            Interlocked.Increment(ref _requests);
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            // The path includes any query string.
            var (status, answer) = _handler((context.Request.HttpMethod, context.Request.Url!.PathAndQuery, body));
            var bytes = System.Text.Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
            // Closing the response sends it to the client.
            context.Response.Close();
        }
    }

    /// <summary>
    /// Closing the listener stops the serve loop.
    /// </summary>
    public void Dispose() => _listener.Close();
}
