using System;

namespace Selravik.Core.Services;

/// <summary>
/// Provides a method to rotate the key of a property if needed.
/// This service assumes that the version of the entity that was just read in the current session.
/// </summary>
/// <typeparam name="TProperty">The type of the property to rotate the key for.</typeparam>
public interface IKeyRotationService<TProperty>
{
    /// <summary>
    /// Rotates the key of a property if needed.
    /// </summary>
    /// <param name="encryptedValue">The property to check and potentially rotate the key for.</param>
    /// <returns>The property with the rotated key if needed, otherwise null.</returns>
    TProperty? RotateKeyIfNeeded(TProperty encryptedValue, Func<string>? logMessage);
}
