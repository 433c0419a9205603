/*
 * Sends a support email through the device's mail client. When offline it opens the NoInternet
 * window and stops. Otherwise it picks an address by platform and builds a body with the device
 * ID, app version, device model and a prompt in Russian or English. It then escapes the subject
 * and body and opens a mailto link, a step Send can also run directly with any address, subject
 * and body.
 */
using UnityEngine;

public class MailMessage
{
    private readonly DeviceIdBridge _idBridge;
    private readonly Windows.IWindowsController _windowsController;
    
    public MailMessage(DeviceIdBridge idBridge, Windows.IWindowsController windowsController)
    {
        _idBridge = idBridge;
        _windowsController = windowsController;
    }
    
    public void CreateAndSend()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _windowsController.OpenWindow(Windows.WindowType.NoInternet, null);
            return;
        }

        // The editor counts as Android for the address, but the device ID below comes from the
        // bridge only on a real Android device.
        bool isAndroid = Application.platform == RuntimePlatform.Android || Application.isEditor;
        string email = isAndroid ? "android.support@company.example" : "apple.support@company.example";

        if (string.IsNullOrEmpty(email))
        {
            Debug.LogError("support email on exitst for this platform!");
            return;
        }

        const string subject = "Treasure Hunters";
        string deviceId = Application.platform == RuntimePlatform.Android ? _idBridge.GetAndroidID() : SystemInfo.deviceUniqueIdentifier;
        // Joins version and version code with a dash, so 1.2 and 15 give "1.2-15".
        string bundleVersion = string.Format("{0}-{1}", ApplicationInfo.BundleVersion, ApplicationInfo.BundleVersionCode);
        string body = string.Format("Id: {0}\nVersion: {1}\nDevice: {2}\n", deviceId, bundleVersion, SystemInfo.deviceModel);
        body += Language.LanguageController.GetCurrentLanguage() == Language.LangType.RU ? "\nОпишите вашу проблему: " : "\nDescribe your problem: ";

        Send(email, subject, body);
    }
    
    public void Send(string email, string subject, string body)
    {
        subject = MyEscapeURL(subject);
        body = MyEscapeURL(body);
        
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL (string url)
    {
        // EscapeURL writes spaces as '+', which a mailto link would show literally, so they are
        // turned into %20: "a b" becomes "a+b", then "a%20b".
        return WWW.EscapeURL (url).Replace ("+", "%20");
    }
}
