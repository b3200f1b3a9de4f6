using System;

namespace Selravik.Core.Contracts.Attributes;

/// <summary>
/// Marks a property that is stored encrypted with the given encryptor.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class EncryptedPropertyAttribute(Encryptor encryptor, string description) : Attribute
{
    public Encryptor Encryptor { get; } = encryptor;

    public string Description { get; } = description;
}
