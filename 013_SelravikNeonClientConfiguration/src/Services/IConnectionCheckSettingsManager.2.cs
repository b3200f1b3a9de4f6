/*
 * Lets callers hand a configuration model to an implementer without reading it back.
 */
namespace Selravik.Neon.Client.Configuration.Services;

public interface IConnectionCheckSettingsManager
{
    /// <summary>
    /// Set-only, so the interface exposes no way to read the model.
    /// </summary>
    Models.Configuration Model { set; }
}
