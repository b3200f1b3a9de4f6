namespace Selravik.Core.Services;

public interface IEncryptionService : IEncryptor, IDecryptor, IKeyRotationService<string>
{
}

public interface IOrganizationEncryptor : IEncryptor
{
}

public interface IOrganizationDecryptor : IDecryptor
{
}

/// <summary>
/// Encryption with the key of one organization.
/// </summary>
public interface IOrganizationEncryptionService : IEncryptionService, IOrganizationEncryptor, IOrganizationDecryptor
{
}
