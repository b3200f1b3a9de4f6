/*
 * Checks, against a local server, that HttpClientWithLogging sends camelCase JSON and reads the
 * JSON answer into a record. It also checks that a failing call throws HttpRequestFailedException
 * with the status code and logs the response body.
 */
using System.Net;
using Selravik.Core.Models;
using Selravik.Core.Services;
using Xunit;

namespace Selravik.Core.Tests.Base;

public class HttpClientTests
{
    public record Job(string Name, int Priority);

    [Fact]
    public async Task SendsCamelCaseJsonAndReadsTheAnswer()
    {
        string? received = null;
        using var server = new LocalHttpServer(r =>
        {
            received = $"{r.Method} {r.Path} {r.Body}";
            // Only paths under /api/jobs succeed; every other path gets 500 with body "failure".
            return r.Path.StartsWith("/api/jobs") ? (200, """{"Name":"answer","Priority":2}""") : (500, "failure");
        });
        var logger = new RecordingLogger<HttpClientTests>();
        // The base address ends in "/api/", so the relative "jobs" resolves to /api/jobs.
        var client = new HttpClientWithLogging(new HttpClient { BaseAddress = new Uri(server.Url + "/api/") }, new FallbackPrivacyLogger<HttpClientTests>(logger));

        var job = await client.SendAsync<Job>(HttpMethod.Post, "jobs", new Job("a", 1), RequestOptions.WithPublicRequestAndResponse());

        Assert.Equal(new Job("answer", 2), job);
        // The request body shows camelCase names, "name" and "priority", although the record uses
        // PascalCase.
        Assert.Equal("""POST /api/jobs {"name":"a","priority":1}""", received);
        // The leading slash in "/other" resolves against the host root to /other, which the server
        // answers with 500.
        var failure = await Assert.ThrowsAsync<HttpRequestFailedException>(() => client.SendAsync(HttpMethod.Get, "/other"));
        Assert.Equal(HttpStatusCode.InternalServerError, failure.StatusCode);
        Assert.Contains(logger.Entries, e => e.Message.Contains("failure"));
    }
}
