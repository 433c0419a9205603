/*
 * Support window that, when the player reports a problem, opens the device's mail client with a
 * prefilled message. The body carries a device identifier, the bundle version and the device
 * model, then a prompt in Russian or English by current language. Subject and body are
 * percent-encoded before they go into a mailto URL.
 */
using System;
using UnityEngine;
using Zenject;
using Language;

namespace Windows
{
    public class HelpWindow : BaseWindow
    {
        public TextMeshController Info;

        [Inject]
        IAnalyticsController _analyticsController;
        [Inject]
        DeviceIdBridge _idBridge;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            string info;

            info = Application.platform == RuntimePlatform.Android || Application.isEditor ? _idBridge.GetAndroidID() : SystemInfo.deviceUniqueIdentifier;
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void ReportButtonClick()
        {          
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }

            // The editor is treated like Android, so the Android support address and the Android
            // ID are used there too.
            bool android = Application.platform == RuntimePlatform.Android || Application.isEditor;

            string email = android ? "android.support@studio.example" : "apple.support@studio.example";

            if (string.IsNullOrEmpty(email))
            {
                Debug.LogError("support email on exitst for this platform!"); 
                return;
            }

            string subject = "Treasure Hunters";

            string body = string.Format("Id: {0}\nVersion: {1}\nDevice: {2}\n", android ? _idBridge.GetAndroidID() : SystemInfo.deviceUniqueIdentifier, _analyticsController.BundleVersion, SystemInfo.deviceModel);
            // Only RU gets the Russian prompt; every other language gets English.
            body += LanguageController.GetCurrentLanguage() == LangType.RU ? "\nОпишите вашу проблему: " : "\nDescribe your problem: ";
            SendEmail(email, subject, body);
        }

        void SendEmail(string email, string subject, string body)
        {
            subject = MyEscapeURL(subject);
            body = MyEscapeURL(body);
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" +  body);
        }

        string MyEscapeURL (string url)
        {
            return WWW.EscapeURL(url).Replace("+","%20");
        }
    }
}
