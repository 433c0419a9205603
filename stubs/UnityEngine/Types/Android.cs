// Stands in for the Unity engine's Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass). There is no
// Android JVM here: the Unity player's currentActivity and its getPackageManager() answer objects (as on a phone),
// and no other app is installed, so getLaunchIntentForPackage answers null. Every other call, static call or static
// field read is a no-op that returns the default of its type (null for objects, 0 for numbers).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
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
