/*
 * Checks licence token validation and the licence manager against the main test database, using an
 * RSA key pair created per test class instance. Generate signs a token with whatever key it is
 * given, so one helper produces both proper licences and ones signed by another key. Unsigned
 * turns a proper token into one without a signature. The service provider supplies the validator
 * configured through LicenseOptions. TestLicenseManager wires the base manager to a repository
 * over the shared context, with the error values the tests compare against.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Selravik.Core.EntityFrameworkCore;
using Selravik.Core.EntityFrameworkCore.Entities.Licensing;
using Selravik.Core.EntityFrameworkCore.Entities.Users;
using Selravik.Core.Licensing;
using Xunit;

namespace Selravik.Core.Tests.Data;

/// <summary>
/// Every key here is generated for the test run only; the validator is configured with its public half.
/// </summary>
public class LicensingTests : IDisposable
{
    private const string Issuer = "test-issuer", Audience = "test-audience";
    private readonly RSA _key = RSA.Create(2048);
    private readonly DataTestDb _db = new();
    private readonly ServiceProvider _services;

    public LicensingTests()
    {
        // Only the public half of the key is exported to the options, so validation runs without
        // the private key.
        _services = new ServiceCollection().AddLogging().AddLicensingServices()
            .Configure<LicenseOptions>(o => (o.Issuer, o.Audience, o.PublicKey) = (Issuer, Audience, _key.ToXmlString(false)))
            .BuildServiceProvider();
    }

    public void Dispose()
    {
        _services.Dispose();
        _db.Dispose();
        _key.Dispose();
    }

    private static string Generate(RSA key, Action<SiteLicenseSubject>? configure = null)
    {
        // The defaults give a token for the configured audience that expires in 30 days, and
        // configure may change any field before signing.
        var subject = new SiteLicenseSubject { Audience = Audience, OrderNumber = "4711", ExpireDate = DateTime.UtcNow.AddDays(30) };
        configure?.Invoke(subject);
        return new LicenseGenerator(Issuer, new RsaSecurityKey(key)).GenerateLicense(subject).Token;
    }

    private static string Unsigned(string token)
    {
        // Keeps the payload of the given token but replaces the header with one that declares no
        // algorithm, and leaves the signature empty. The claims stay correct and only the
        // signature is missing.
        var header = Base64UrlEncoder.Encode(Encoding.UTF8.GetBytes("{\"alg\":\"none\",\"typ\":\"JWT\"}"));
        return header + "." + token.Split('.')[1] + ".";
    }

    private enum LicenseError { NotValid, AlreadyAdded }

    private sealed class TestLicenseManager(IRepository<LicenseEntity> repository, ILicenseValidator validator)
        : LicenseManagerBase<string, LicenseError>(repository, NullLogger.Instance, validator, Options.Create(new LicenseOptions { Audience = Audience }), null!)
    {
        // Returning the token makes GetLicensesAsync yield plain strings that compare directly
        // with what was added.
        protected override string ToModel(LicenseEntity entity) => entity.Token;
        protected override LicenseError ErrorTypeLicenseAlreadyAdded => LicenseError.AlreadyAdded;
        protected override LicenseError ErrorTypeLicenseNotValid => LicenseError.NotValid;
        // Security stamp updates are skipped, since no user state is checked here.
        protected override Task UpdateSecurityStampAsync(UserEntity user) => Task.CompletedTask;
    }

    [Fact]
    public async Task Validator_accepts_only_tokens_signed_by_the_configured_key_current_and_of_the_current_schema()
    {
        var validator = _services.GetRequiredService<ILicenseValidator>();
        using var otherKey = RSA.Create(2048);
        var valid = Generate(_key);

        Assert.True(await validator.IsLicenseValidAsync(valid, Audience));
        // A licence without an expiry date counts as valid, while one whose expiry lies a day in
        // the past is refused two lines below.
        Assert.True(await validator.IsLicenseValidAsync(Generate(_key, s => s.ExpireDate = null), Audience));
        Assert.False(await validator.IsLicenseValidAsync(Unsigned(valid), Audience));
        Assert.False(await validator.IsLicenseValidAsync(Generate(otherKey), Audience));
        Assert.False(await validator.IsLicenseValidAsync(Generate(_key, s => (s.IssuedAt, s.ExpireDate) = (DateTime.UtcNow.AddDays(-10), DateTime.UtcNow.AddDays(-1))), Audience));
        // A version of 0.9 is refused even with a correct signature and dates.
        Assert.False(await validator.IsLicenseValidAsync(Generate(_key, s => s.Version = new Version("0.9")), Audience));
        // The same valid token fails when it is checked against a different audience.
        Assert.False(await validator.IsLicenseValidAsync(valid, "other-audience"));
        Assert.False(await validator.IsLicenseValidAsync("not a token", Audience));
    }

    [Fact]
    public async Task Manager_stores_a_valid_licence_once_and_refuses_forged_or_duplicate_ones()
    {
        var repository = new Repository<LicenseEntity, TestDbContext>(_db.Context, NullLogger.Instance);
        var manager = new TestLicenseManager(repository, _services.GetRequiredService<ILicenseValidator>());
        using var otherKey = RSA.Create(2048);
        var valid = Generate(_key);

        await manager.AddLicenseAsync(valid);

        Assert.Equal([valid], await manager.GetLicensesAsync());
        // Validating a token that is already stored reports AlreadyAdded rather than NotValid.
        var duplicate = await manager.ValidateLicenseTokenAsync(valid);
        Assert.Equal((false, LicenseError.AlreadyAdded), (duplicate.IsValid, duplicate.Error));
        foreach (var forged in new[] { Unsigned(Generate(_key)), Generate(otherKey) })
        {
            var result = await manager.ValidateLicenseTokenAsync(forged);
            Assert.Equal((false, LicenseError.NotValid), (result.IsValid, result.Error));
            // Adding a token that fails validation throws instead of returning an error value.
            await Assert.ThrowsAsync<InvalidOperationException>(() => manager.AddLicenseAsync(forged));
        }
        await Assert.ThrowsAsync<InvalidOperationException>(() => manager.AddLicenseAsync(valid));
        // After the refused attempts the store still holds exactly the one licence.
        Assert.Single(await manager.GetLicensesAsync());
    }
}
