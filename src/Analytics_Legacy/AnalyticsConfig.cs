/*
 * ScriptableObject asset holding Android and iOS app identifiers, loaded from Resources by the
 * analytics installer.
 */
using UnityEngine;

namespace Analytics_Legacy
{
    public class AnalyticsConfig : ScriptableObject
    {
        public string AndroidAppId;
        public string IOSAppId;
        
        public string NorneRioAndroidAppId;
        public string NorneRioIOSAppId;
    }
}
