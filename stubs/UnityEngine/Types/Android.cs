// Stands in for the Unity engine's Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass). There is no
// Android JVM here: the Unity player's currentActivity and its getPackageManager() answer objects (as on a phone),
// and no other app is installed, so getLaunchIntentForPackage answers null. Every other call, static call or static
// field read is a no-op that returns the default of its type (null for objects, 0 for numbers).
// The local-notification plugin (Pushwoosh) answers through its proxy, PushwooshProxy.instance(): each
// scheduleLocalNotification(message, seconds) is kept in ScheduledNotifications (read by tests) until
// clearLocalNotifications(); nothing is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const string PUSHWOOSH_PROXY = "com.arellomobile.android.push.PushwooshProxy";

        /// <summary>The local notifications scheduled and not cleared, as (message, delay in seconds), in order.</summary>
        public static readonly List<KeyValuePair<string, int>> ScheduledNotifications = new List<KeyValuePair<string, int>>();

        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (_className == PUSHWOOSH_PROXY && methodName == "scheduleLocalNotification")
            {
                ScheduledNotifications.Add(new KeyValuePair<string, int>((string) args[0], (int) args[1]));
            }
            else if (_className == PUSHWOOSH_PROXY && methodName == "clearLocalNotifications")
            {
                ScheduledNotifications.Clear();
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (_className == "android.app.Activity" && methodName == "getPackageManager")
            {
                return (T) (object) new AndroidJavaObject("android.content.pm.PackageManager");
            }
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (_className == PUSHWOOSH_PROXY && methodName == "instance")
            {
                return (T) (object) new AndroidJavaObject(PUSHWOOSH_PROXY);
            }
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T) (object) new AndroidJavaObject("android.app.Activity");
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
