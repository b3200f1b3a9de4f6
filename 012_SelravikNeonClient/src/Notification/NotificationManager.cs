/*
 * Localizes a resource key with format arguments and shows the result in a tray notification. The
 * title is passed through unlocalized.
 */
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Notification;
using Selravik.Neon.Client.Tray;

namespace Selravik.Neon.Client.Notification;

public class NotificationManager : INotificationManager
{
	private readonly INeonClientLocalizationService _localizationService;

	private readonly ITrayIcon _trayIcon;

	public NotificationManager(INeonClientLocalizationService localizationService, ITrayIcon trayIcon)
	{
		_localizationService = localizationService;
		_trayIcon = trayIcon;
	}

	public void PublishNotificationMessage(string title, string resourceKey, params object[] args)
	{
		string localizedString = _localizationService.GetLocalizedString(resourceKey, args);
		_trayIcon.PublishNotification(title, localizedString);
	}
}
