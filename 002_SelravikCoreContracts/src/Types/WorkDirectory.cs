/*
 * Record naming a directory path and deleting it through the file service on disposal, so an await
 * using block removes it. The static helpers only build paths and create nothing on disk.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Contracts.Types;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public record WorkDirectory(string Path, IFileService fileService): IAsyncDisposable
{
    public override string ToString()
    {
        return Path;
    }

    public async ValueTask DisposeAsync()
    {
        await fileService.DeleteDirectoryIfExistsAsync(Path);
    }

    /// <summary>
    /// The N format gives 32 hex digits with no hyphens, and %VAR% references in the root are
    /// expanded first.
    /// </summary>
    public static WorkDirectory GetRandomWorkDirectory(string rootDirectory, IGuidHelper guidHelper, IFileService fileService)
    {
        return new WorkDirectory(
            System.IO.Path.Combine(
                Environment.ExpandEnvironmentVariables(rootDirectory),
                $"{guidHelper.NewGuid():N}"),
            fileService);
    }

    /// <summary>
    /// The extension is appended as given: ".txt" gives name.txt, while "txt" gives no dot.
    /// </summary>
    public static string GetRandomFileName(WorkDirectory workDirectory, [UsedImplicitly] string extension, IGuidHelper guidHelper)
    {
        return System.IO.Path.Combine(
            workDirectory.Path,
            $"{guidHelper.NewGuid():N}{extension}");
    }
}
