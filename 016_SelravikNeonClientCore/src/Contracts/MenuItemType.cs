/*
 * Identifies the kinds of menu entries, from update now to exit.
 */
namespace Selravik.Neon.Client.Core.Contracts
{
    public enum MenuItemType
    {
        UpdateNow,
        AudioPlayback,
        OpenLog,
        Support,
        Exit
    }
}
