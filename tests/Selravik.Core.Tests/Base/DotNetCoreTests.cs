/*
 * Tests process launching with a processor affinity mask, zlib inflation and the
 * client-credentials access token provider. The token tests start a TokenServer on loopback that
 * issues unsigned JWTs with an expiry fixed at construction. They count its requests to show when
 * the provider reuses a cached token, fetches a new one after a reset or near expiry, or fails for
 * a rejected secret. Each test closes Provider over its own tag type.
 */
using System.IO.Compression;
using System.Security.Authentication;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.Helpers;
using Selravik.Core.Http;
using Selravik.Core.Models;
using Selravik.Core.Services;
using Xunit;

namespace Selravik.Core.Tests.Base;

public class DotNetCoreTests
{
    [Fact]
    public async Task ProcessServiceReturnsExitCodeAndStandardError()
    {
        // The command runs through /bin/sh, so this test needs a Unix shell.
        var service = new ProcessService(new ProcessorAffinityService(), NullLogger<ProcessService>.Instance);

        var result = await service.StartAndWaitForExitAsync(new ProcessStartOptions
        {
            FileName = "/bin/sh", Arguments = "-c \"sleep 1; echo broken >&2; exit 3\"", ActionToLog = "test", MaximumProcessorPowerUsage = 1.0m
        });

        // The script sleeps 1 s, writes "broken" to standard error and exits with 3, so the result
        // reports failure, the exit code and the captured error text.
        Assert.False(result.Success);
        Assert.Equal(3, result.ExitCode);
        Assert.Equal("broken", result.StandardError.Trim());
        // At full power the mask sets one bit per processor: 8 processors give (1 << 8) - 1 = 255.
        // At 64 or more processors all 64 bits are set, which reads as -1 when cast to long.
        Assert.Equal(Environment.ProcessorCount >= 64 ? -1L : (1L << Environment.ProcessorCount) - 1, (long)new ProcessorAffinityService().CalculateProcessorAffinity(1.0m));
        // 40 processors give 2^40 - 1, which only fits because the mask is computed with 64 bits.
        Assert.Equal((1L << 40) - 1, (long)new ProcessorAffinityService { TotalProcessors = 40 }.CalculateProcessorAffinity(1.0m));
        // Half of 128 processors is 64, which fills all 64 bits and reads as -1.
        Assert.Equal(-1L, (long)new ProcessorAffinityService { TotalProcessors = 128 }.CalculateProcessorAffinity(0.5m));
        // 10 % of 6 processors is 0.6, and the result is still a mask of one processor, value 1.
        Assert.Equal(1L, (long)new ProcessorAffinityService { TotalProcessors = 6 }.CalculateProcessorAffinity(0.1m));
        // A power share above 1.0 is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => new ProcessorAffinityService().CalculateProcessorAffinity(1.5m));
    }

    [Fact]
    public async Task ZLibServiceInflatesZlibData()
    {
        // 1000 repeats of "zlib " give 5000 bytes of highly compressible text; leaveOpen keeps the
        // MemoryStream usable after disposing the compressor, which writes the zlib trailer.
        var data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("zlib ", 1000)));
        var compressed = new MemoryStream();
        using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true))
        {
            zlib.Write(data);
        }
        // Rewinding is needed so the service reads the compressed bytes from the start.
        compressed.Position = 0;

        using var result = await new ZLibService().DecompressZlibAsync(compressed);

        // The returned stream comes back positioned at 0, ready to read.
        Assert.Equal(0, result.Position);
        Assert.Equal(data, result.ToArray());
    }

    [Fact]
    public async Task AccessTokenIsFetchedOnceAndReusedUntilReset()
    {
        // An expiry one hour ahead is far outside the five-second case below, so the cached token
        // stays usable.
        using var server = new TokenServer(DateTimeOffset.UtcNow.AddHours(1));
        var provider = new Provider<Valid>(server.Settings("secret"));

        var token = await provider.GetTokenAsync();
        // Every issued token embeds the server's request count, so equal tokens prove the second
        // call was served from the cache.
        Assert.Equal(token, await provider.GetTokenAsync());
        Assert.Equal(1, server.Requests);
        Assert.Equal("/connect/token", server.LastPath);
        // The provider posts a form-encoded client_credentials grant to /connect/token on the
        // configured server.
        Assert.Equal("client_credentials", server.LastForm["grant_type"]);
        Assert.Equal("svc", new JwtToken(token!).GetClaim("sub"));

        // A reset discards the cached token, so the next call makes a second request.
        await provider.ResetTokenAsync("test");
        await provider.GetTokenAsync();
        Assert.Equal(2, server.Requests);
        Assert.Equal(server.Url, await provider.GetServerUrlAsync());
    }

    [Fact]
    public async Task TokenWithinGracePeriodIsFetchedAgain()
    {
        // An expiry only five seconds ahead counts as too close, so each of the two calls fetches
        // a new token.
        using var server = new TokenServer(DateTimeOffset.UtcNow.AddSeconds(5));
        var provider = new Provider<NearlyExpired>(server.Settings("secret"));

        await provider.GetTokenAsync();
        await provider.GetTokenAsync();

        Assert.Equal(2, server.Requests);
    }

    [Fact]
    public async Task RejectedClientGivesAuthenticationException()
    {
        using var server = new TokenServer(DateTimeOffset.UtcNow.AddHours(1));

        // The wrong secret makes the server answer 401 with invalid_client, which the provider
        // raises as an AuthenticationException carrying that error code.
        var error = await Assert.ThrowsAsync<AuthenticationException>(() => new Provider<Rejected>(server.Settings("wrong")).GetTokenAsync());

        Assert.Contains("invalid_client", error.Message);
    }

    private sealed class Valid;
    private sealed class NearlyExpired;
    private sealed class Rejected;

    private sealed class Provider<TTag>(IAccessTokenSettings settings)
        : AccessTokenProviderBase(handler => new HttpClient(handler), NullLogger<AccessTokenProviderBase>.Instance)
    {
        /// <summary>
        /// Hands the fixed settings to the base class, which reads them through this override.
        /// </summary>
        protected override Task<IAccessTokenSettings> GetSettingsAsync() => Task.FromResult(settings);
    }

    private sealed record Settings(string ServerUrl, string ClientId, string ClientSecret, bool AllowSelfSignedCertificates) : IAccessTokenSettings;

    /// <summary>A token endpoint on 127.0.0.1 that accepts the secret "secret".</summary>
    private sealed class TokenServer : IDisposable
    {
        private readonly LocalHttpServer _server;

        public TokenServer(DateTimeOffset expires)
        {
            // The handler runs only for incoming requests, after the constructor has assigned
            // _server, which is why the null-forgiving access is used. The request body is parsed
            // as URL-encoded form fields.
            _server = new LocalHttpServer(request =>
            {
                LastPath = request.Path;
                LastForm = System.Web.HttpUtility.ParseQueryString(request.Body);
                // Only the secret "secret" gets a token. Its payload carries sub "svc", the
                // current request count as "n" and the expiry as Unix seconds.
                return LastForm["client_secret"] == "secret"
                    ? (200, $$"""{"access_token":"{{CreateJwt($$"""{"sub":"svc","n":{{_server!.Requests}},"exp":{{expires.ToUnixTimeSeconds()}}}""")}}"}""")
                    : (401, """{"error":"invalid_client","error_description":"unknown client"}""");
            });
        }

        public string Url => _server.Url;
        public int Requests => _server.Requests;
        /// <summary>
        /// The path and form of the most recent request, overwritten on each request.
        /// </summary>
        public string? LastPath;
        public System.Collections.Specialized.NameValueCollection LastForm = new();

        public IAccessTokenSettings Settings(string secret) => new Settings(Url, "client", secret, false);

        public static string CreateJwt(string payload)
        {
            // Encodes as base64url without padding, the encoding JWT segments use.
            static string Encode(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // Joins an "alg":"none" header, the payload and a placeholder signature, so the token
            // can be decoded but not verified.
            return $"{Encode("""{"alg":"none"}""")}.{Encode(payload)}.sig";
        }

        public void Dispose() => _server.Dispose();
    }
}
