/*
 * Tray icon contract: setup, and showing notifications with a title and a message.
 */
namespace Selravik.Neon.Client.Tray;

public interface ITrayIcon
{
	void Initialize();

	void PublishNotification(string title, string message);
}
