/*
 * Tests the file service's JSON, text and stream helpers and its repeatable deletes, along with
 * path helpers that search upward and make unique names. Path validation is checked against real
 * temporary directories. The last test builds a container from AddCoreServices and
 * AddDotNetCoreServices with build-time and scope validation, and checks that several
 * registrations share instances or keys.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.Contracts.Helpers;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Core.Helpers;
using Selravik.Core.Services;
using Xunit;

namespace Selravik.Core.Tests.Base;

public class FileAndPathTests
{
    /// <summary>
    /// A record, so the JSON round trip can be checked by value equality.
    /// </summary>
    public record Settings(string Name, int Port);

    [Fact]
    public async Task FileServiceWritesReadsAndDeletes()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var files = new FileService();
        var path = Path.Combine(dir, "settings.json");

        files.WriteJson(path, new Settings("a", 80));
        Assert.Equal(new Settings("a", 80), files.ReadJson<Settings>(path));
        files.WriteAllText(path, "null");
        // The JSON text "null" deserializes to null, which ReadJson rejects with
        // InvalidOperationException instead of returning null.
        Assert.Throws<InvalidOperationException>(() => files.ReadJson<Settings>(path));

        // The copy is readable from its start, since the reader sees the whole file text.
        using (var copy = await files.CopyToMemoryStreamAsync(path))
        {
            Assert.Equal("null", new StreamReader(copy).ReadToEnd());
        }
        // Overwrites the existing file with the stream's two bytes.
        files.WriteStreamToFile(new MemoryStream("no"u8.ToArray()), path);
        Assert.Equal("no", File.ReadAllText(path));
        files.DeleteFileIfExists(path);
        // A second delete of a missing file does nothing.
        files.DeleteFileIfExists(path);
        Assert.False(files.FileExists(path));

        await files.DeleteDirectoryIfExistsAsync(dir);
        // A second delete of a missing directory does nothing.
        await files.DeleteDirectoryIfExistsAsync(dir);
        Assert.False(Directory.Exists(dir));
    }

    [Fact]
    public void PathHelpersFindFilesAndNames()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        var deep = Directory.CreateDirectory(Path.Combine(root, "a", "b")).FullName;
        // The marker file sits in root, and the search starts two levels below in root/a/b.
        File.WriteAllText(Path.Combine(root, "git-root.txt"), "");
        File.WriteAllText(Path.Combine(deep, "r.wav"), "");

        // The upward search returns the directory holding the marker, not the file's path.
        Assert.Equal(root, PathHelper.GetFullPathOfFileAbove("git-root.txt", deep));
        // A name no ancestor directory holds raises FileNotFoundException.
        Assert.Throws<FileNotFoundException>(() => PathHelper.GetFullPathOfFileAbove("missing-" + Guid.NewGuid(), deep));
        // A leading slash is read as relative to root, not as an absolute path.
        Assert.Equal(Path.Combine(root, "js", "main.js"), PathHelper.GetFullPath(root, "/js/main.js"));
        // r.wav already exists, so " (1)" is added before the extension; the free name s.wav comes
        // back unchanged, joined to the directory.
        Assert.Equal(Path.Combine(deep, "r (1).wav"), FilenameHelper.GetUniqueFilename(deep, "r.wav"));
        Assert.Equal(Path.Combine(deep, "s.wav"), FilenameHelper.GetUniqueFilename(deep, "s.wav"));

        var validation = new PathValidationService(NullLogger<PathValidationService>.Instance);
        Assert.True(validation.FileExistsAndIsReadable(Path.Combine(deep, "r.wav")));
        Assert.False(validation.FileExistsAndIsReadable(Path.Combine(deep, "none.wav")));
        Assert.True(validation.DirectoryExistsAndIsWritable(deep));
        Directory.Delete(root, true);
    }

    [Fact]
    public void CoreServicesResolveFromTheContainer()
    {
        var services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<IEncryptionService>(new EncryptionService(KeyInfo.CreateNewKeys(1)))
            .AddSingleton<ICurrentOrganizationId>(new FixedOrganization(new OrganizationId(5)))
            .AddCoreServices()
            .AddDotNetCoreServices();
        // ValidateOnBuild reports missing dependencies when the provider is built; ValidateScopes
        // forbids resolving scoped services from the root.
        using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true, ValidateScopes = true });
        using var scope = provider.CreateScope();

        // Two IFileService interfaces from different namespaces resolve to the same object.
        Assert.Same(provider.GetRequiredService<Selravik.Core.Services.IFileService>(), provider.GetRequiredService<Selravik.Core.Contracts.ServiceInterfaces.IFileService>());
        Assert.IsType<PrivacyLogger<FileAndPathTests>>(provider.GetRequiredService<IPrivacyLogger<FileAndPathTests>>());
        // The Func<ILock> factory hands out the shared Lock.Instance.
        Assert.Same(Selravik.Core.Helpers.Lock.Instance, provider.GetRequiredService<Func<ILock>>()());
        var encryptor = provider.GetRequiredService<IOrganizationEncryptor>();
        // Encryptor and decryptor resolve with the same keys, so a value round-trips between them.
        Assert.Equal("x", provider.GetRequiredService<IOrganizationDecryptor>().DecryptToString(encryptor.EncryptToString("x")));
        var scoped = provider.GetRequiredService<IScoped<Selravik.Core.Services.IProcessService>>();
        // The callback receives a process service resolved in a new scope.
        Assert.NotNull(scoped.InvokeInNewScope(p => p));
        // The Lazy wrapper resolves the zip service when Value is read.
        Assert.NotNull(provider.GetRequiredService<Lazy<IZipService>>().Value);
    }
}
