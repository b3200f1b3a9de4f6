/*
 * Lists three menu item kinds: update now, open log and exit.
 */
namespace Selravik.Neon.Client.Core.Types
{
    public enum MenuItemType
    {
        UpdateNow,
        OpenLog,
        Exit
    }
}
