/*
 * Per-user preferences saved as JSON; null means audio playback was never set.
 */
namespace Selravik.Neon.Client.Core.Settings
{
    public class UserSettings
    {
        public bool? IsAudioPlaybackEnabled { get; set; }
    }
}
