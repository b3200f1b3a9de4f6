/*
 * Builds the tray icon's context menu from a fixed table of menu types and label keys. Each click
 * is turned into a messenger message, and incoming item-state messages are applied on the UI
 * thread. Initialize must run first: until then there is no icon, no menu and no registration, and
 * PublishNotification does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.Tray;

/// <summary>
/// Notification area icon with the client's menu. A click sends GenericMessage&lt;MenuItemType&gt;
/// (handled in NeonViews); the IEnumerable&lt;MenuItemMessage&gt; that DeviceAdapterProvider and
/// AudioPlaybackTrayMenu send set the items' state on the UI thread.
/// </summary>
public sealed class TrayIcon : ITrayIcon, IDisposable
{
	/// <summary>
	/// The table's order is the menu's order, and each type must appear only once because it
	/// becomes a key of MenuItems.
	/// </summary>
	private static readonly (MenuItemType Type, string LabelKey)[] s_menuItems =
	{
		(MenuItemType.UpdateNow, "LabelUpdateNow"),
		(MenuItemType.AudioPlayback, "LabelAudioPlayback"),
		(MenuItemType.OpenLog, "LabelOpenLog"),
		(MenuItemType.Support, "LabelSupport"),
		(MenuItemType.Exit, "LabelExit")
	};

	private readonly IMessenger _messenger;

	private readonly INeonClientLocalizationService _localizationService;

	private readonly IWpfDispatcher _wpfDispatcher;

	/// <summary>
	/// Filled by Initialize. Apply looks messages up here by type, so each message must name one of
	/// the five types in s_menuItems, or the lookup throws KeyNotFoundException.
	/// </summary>
	internal readonly Dictionary<MenuItemType, ToolStripMenuItem> MenuItems = new Dictionary<MenuItemType, ToolStripMenuItem>();

	private NotifyIcon _notifyIcon;

	public TrayIcon(IMessenger messenger, INeonClientLocalizationService localizationService, IWpfDispatcher wpfDispatcher)
	{
		_messenger = messenger;
		_localizationService = localizationService;
		_wpfDispatcher = wpfDispatcher;
	}

	public void Initialize()
	{
		var menu = new ContextMenuStrip();
		foreach (var (type, labelKey) in s_menuItems)
		{
			var item = new ToolStripMenuItem(_localizationService.GetLocalizedString(labelKey));
			// The deconstructed type variable is new on each iteration, so each item's handler
			// sends its own menu type.
			item.Click += (_, _) => _messenger.Send(new GenericMessage<MenuItemType>(type));
			MenuItems[type] = item;
			menu.Items.Add(item);
		}

		// Senders run on worker threads; the menu belongs to the UI thread.
		_messenger.Register<IEnumerable<MenuItemMessage>>(this, messages => _wpfDispatcher.InvokeAsync(() => Apply(messages)));

		// Visible is set to true here, so the icon appears as soon as Initialize finishes.
		_notifyIcon = new NotifyIcon
		{
			Icon = new System.Drawing.Icon(typeof(TrayIcon).Assembly.GetManifestResourceStream("Selravik.Neon.Client.Resources.tray.ico")),
			Text = "Neon Client",
			ContextMenuStrip = menu,
			Visible = true
		};
	}

	public void PublishNotification(string title, string message)
	{
		// The timeout is 5000 ms, and the balloon always uses the information icon.
		_notifyIcon?.ShowBalloonTip(5000, title, message, ToolTipIcon.Info);
	}

	private void Apply(IEnumerable<MenuItemMessage> messages)
	{
		// Enabled, Visible and Checked are all overwritten from each message, and when several
		// messages name the same type, the last one wins.
		foreach (var message in messages)
		{
			var item = MenuItems[message.Type];
			item.Enabled = message.IsEnabled;
			item.Visible = message.IsVisible;
			item.Checked = message.IsChecked;
		}
	}

	public void Dispose()
	{
		// Unregistering stops further state messages from reaching Apply before the icon and its
		// menu are released.
		_messenger.Unregister(this);
		_notifyIcon?.Dispose();
	}
}
