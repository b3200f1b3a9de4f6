/*
 * Immutable message naming a menu item type and its enabled, visible and checked flags. By default
 * the item is enabled, visible and unchecked.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Messaging;

public class MenuItemMessage
{
    public MenuItemMessage(MenuItemType type, bool isEnabled = true, bool isVisible = true, bool isChecked = false)
    {
        IsEnabled = isEnabled;
        IsVisible = isVisible;
        IsChecked = isChecked;
        Type = type;
    }

    public MenuItemType Type { get; }
    public bool IsEnabled { get; }
    public bool IsVisible { get; }
    public bool IsChecked { get; }
}
