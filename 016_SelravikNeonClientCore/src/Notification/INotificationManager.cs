/*
 * Publishes a notification built from a title, a resource key and format arguments.
 */
namespace Selravik.Neon.Client.Core.Notification
{
    public interface INotificationManager
    {
        void PublishNotificationMessage(string title, string resourceKey, params object[] args);
    }
}
