// The game's own local-notification sender (no file of the project held it), written from its callers:
// GlobalInstaller binds it, AceInTheHoleOfferController calls SendNotification(text, delaySeconds) when the app is
// paused. It schedules through LocalNotificationManager, with the game's name as the title.
using Language;

public class NotificationSender
{
    private readonly LocalNotificationManager _notificationManager;

    public NotificationSender(LocalNotificationManager notificationManager)
    {
        _notificationManager = notificationManager;
    }

    public void SendNotification(string text, int delayInSeconds)
    {
        _notificationManager.SendOneShotNotification(delayInSeconds, LanguageController.GetText(LangElement.AppName), text);
    }
}
