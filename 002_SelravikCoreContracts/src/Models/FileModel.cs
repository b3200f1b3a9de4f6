/*
 * Pairs a file name with its raw bytes, both fixed at construction.
 */
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Models;

[UsedImplicitly(ImplicitUseTargetFlags.WithInheritors)]
public class FileModel(string fileName, byte[] fileData)
{
    public string FileName { get; } = fileName;

    public byte[] FileData { get; } = fileData;
}
