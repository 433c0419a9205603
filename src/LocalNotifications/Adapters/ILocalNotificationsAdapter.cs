/*
 * Platform adapter for local notifications that schedules one a given number of seconds ahead or
 * clears all of them.
 */
namespace LocalNotifications.Adapters
{
    /// <summary>
    /// Интерфейс локальных нотификаций.
    /// </summary>
    public interface ILocalNotificationsAdapter
    {
        void Initialize();
        void RegisterNotification(int seconds, string title, string body);
        void ClearAllNotifications();
    }
}
