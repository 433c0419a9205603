/*
 * Schedules and clears local notifications through an Android Java proxy object, which is fetched
 * lazily from its static instance method. Every public call first makes sure the proxy exists and
 * then invokes it by Java method name. Exceptions from these calls are swallowed, so callers never
 * see a failure. Only the message text and the delay reach the proxy, and details are logged when
 * _debug is set.
 */
using UnityEngine;

using Game;

public class LocalNotificationManager
{
    AndroidJavaObject _notificationManager = null;
    AndroidJavaObject _pushwoosh;

    bool _debug;

    #region public methods

    public void Init()
    {
        
    }

    void GetNotificationPlugin()
    {

        // A failed lookup leaves _pushwoosh null and is only logged, so the caller's Call then
        // throws into its own empty catch.
        try
        {
            if (_pushwoosh == null)
            {
                using (AndroidJavaClass cls_PushwooshProxy = new AndroidJavaClass("com.arellomobile.android.push.PushwooshProxy"))
                {
                    _pushwoosh = cls_PushwooshProxy.CallStatic<AndroidJavaObject>("instance");
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void SendOneShotNotification(int timeinSecond, string title, string message)
    {
        try
        {
            GetNotificationPlugin();
            // The title does not reach the proxy and appears only in the debug log.
            _pushwoosh.Call("scheduleLocalNotification", message, timeinSecond);
        }
        catch (System.Exception)
        {
            
        }

        // The logged time is the local clock plus the delay; for timeinSecond 60 it is now plus 60
        // seconds.
        if (_debug)
            Log.Info(string.Format("[LocalNotificationManager] one shot notification:\ntime:{0}\ntitle:{1}\nmessage:{2}\n",
                                   System.DateTime.Now.AddSeconds(timeinSecond),title,message), LogContext.Default);

    }

    /// <summary>
    /// Schedules exactly as SendOneShotNotification does, but writes no debug log.
    /// </summary>
    public void SendOnShotNotification(int timeinSecond, string title, string message, int badgeNumber)
    {
        try
        {
            GetNotificationPlugin();
            _pushwoosh.Call("scheduleLocalNotification", message, timeinSecond);
        }
        catch
        {
        }
    }

    public void CancelAllNotifications()
    {
        try
        {
            GetNotificationPlugin();
            _pushwoosh.Call("clearLocalNotifications");
        }
        catch
        {
        }
        
        if (_debug)
            Log.Info("[LocalNotificationManager]: CancelAllNotifications", LogContext.Default);
    }

    #endregion

}
