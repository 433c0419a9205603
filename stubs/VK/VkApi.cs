// Stand-in for the VK SDK plugin for Unity (namespace com.playGenesis.VkUnityPlugin). Sign-in is not
// available here: VkApiInstance.Login() raises AccessDenied, which VKMobileAdapter turns into a failed
// login; Logout() drops the (empty) token and raises LoggedOut, as the adapter waits for; Call(...)
// never reaches VK and answers with a VK-style error body (error_code 5, authorization failed), which the
// adapter's callbacks read through Error.Deserialize. Callbacks run at once, in the caller's frame.
using System;
using Newtonsoft.Json.Linq;

namespace com.playGenesis.VkUnityPlugin
{
    public class VkApi
    {
        public const string NotAvailableMessage = "VK sign-in is not available in this build";
        private const string NotAuthorizedCode = "5";

        private static VkApi _instance;

        public static event Action LoggedIn;
        public static event Action LoggedOut;
        public static event EventHandler<ErrorInfo> AccessDenied;

        /// <summary>The session token; empty, since no login succeeds here.</summary>
        public static AccessToken currentToken = new AccessToken();

        public static VkApi VkApiInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VkApi();
                }
                return _instance;
            }
        }

        public void Login()
        {
            if (AccessDenied != null)
            {
                AccessDenied(this, new ErrorInfo { error_code = NotAuthorizedCode, error_msg = NotAvailableMessage });
            }
        }

        public void Logout()
        {
            currentToken = new AccessToken();
            if (LoggedOut != null)
            {
                LoggedOut();
            }
        }

        public void Call(string url, Action<VkResponseRaw, object[]> callback = null, object[] arguments = null)
        {
            if (callback == null)
            {
                return;
            }
            var body = new JObject
            {
                ["error"] = new JObject
                {
                    ["error_code"] = int.Parse(NotAuthorizedCode),
                    ["error_msg"] = "User authorization failed: " + NotAvailableMessage
                }
            };
            callback(new VkResponseRaw { text = body.ToString(Newtonsoft.Json.Formatting.None), request = url }, arguments);
        }
    }

    public class AccessToken
    {
        public string access_token = string.Empty;
    }

    /// <summary>The raw answer of a VK API call: the body text and the request url it answers.</summary>
    public class VkResponseRaw
    {
        public string text;
        public string request;
    }

    public class ErrorInfo : EventArgs
    {
        public string error_code;
        public string error_msg;
    }

    /// <summary>The error object of a VK API answer; error_code is empty when the answer holds no error.</summary>
    public class Error
    {
        public string error_code;
        public string error_msg;

        public static Error Deserialize(string text)
        {
            var result = new Error();
            JObject root;
            try
            {
                root = JObject.Parse(text ?? string.Empty);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return result;
            }
            var error = root["error"] as JObject;
            if (error != null)
            {
                result.error_code = (string)error["error_code"];
                result.error_msg = (string)error["error_msg"];
            }
            return result;
        }
    }
}
