/*
 * Holds the app identifiers for Android and iOS, one pair for main analytics and one for NorneRio,
 * as a Unity asset.
 */
using UnityEngine;
#pragma warning disable 649

namespace Analytics
{
    public class AnalyticsConfig : ScriptableObject
    {
        public string AndroidAppId;
        public string IOSAppId;
        public string NorneRioAndroidAppId;
        public string NorneRioIOSAppId;
    }
}
