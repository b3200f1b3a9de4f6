/*
 * A settings manager whose values come from a settable Configuration model.
 */
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services
{
    public interface IConnectionCheckSettingsManager : ISettingsManager
    {
        Models.Configuration? Model { get; set; }
    }
}
