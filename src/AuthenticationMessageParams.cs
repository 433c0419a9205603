/*
 * Collects player identity and device data for the authentication request and turns it into a flat
 * JSON object. The constructor fills the defaults, including a platform label taken from Unity's
 * Application.platform. The caller fills the remaining fields before ToJsonObject is called.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonObject;
public class AuthenticationMessageParams
{
    public string first_name;
    public List<string> friends;
    public string last_name;
    public string ppid;
    public int sex;
    public string type;
    private const string FIRST_NAME_KEY = "first_name";
    private const string FRIENDS_KEY = "friends";
    private const string LAST_NAME_KEY = "last_name";
    private const string PPID_KEY = "ppid";
    private const string SEX_KEY = "sex";
    private const string TYPE_KEY = "type";

    private string env;
    private const string ENV_KEY = "env";

    public bool mobile;
    private const string MOBILE_KEY = "mobile";

    public string mobile_platform;
    private const string MOBILE_PLATFORM_KEY = "mobile_platform";

    public string access_token;
    private const string ACCESS_TOKEN_KEY = "access_token";

    public string secret_key;
    private const string SECRET_KEY_KEY = "secret_key";

    public string app_id;
    private const string APP_ID_KEY = "app_id";

    public AuthenticationMessageParams()
    {
        friends = new List<string>();
        env = "a";
        mobile = true;

        mobile_platform = string.Empty;

        // Maps the running platform to the label sent to the server. Android gives "android",
        // iPhone gives "ios", WP8 gives "windows" and either editor gives "editor". Any other
        // platform falls back to the enum name, so a Windows standalone build sends
        // "WindowsPlayer".
        switch (Application.platform)
        {
            case RuntimePlatform.Android: 
                mobile_platform = "android"; 
                break;
            case RuntimePlatform.IPhonePlayer: 
                mobile_platform = "ios";
                break;
            case RuntimePlatform.WP8Player: 
                mobile_platform = "windows";
                break;
            case RuntimePlatform.WindowsEditor: 
            case RuntimePlatform.OSXEditor: 
                mobile_platform = "editor";
                break;
            default: 
                mobile_platform = Application.platform.ToString(); 
                break;
        }
    }

    public JSON ToJsonObject()
    {
        // Fields the caller never set are passed in as their defaults, such as null strings and
        // sex 0. The friends list is copied to an array at this moment, so later changes to the
        // list do not reach the returned JSON.
        JSON objectes = new JSON
        {
            fields =
            {
                {FIRST_NAME_KEY, first_name},
                {FRIENDS_KEY, friends.ToArray()},
                {LAST_NAME_KEY, last_name},
                {PPID_KEY, ppid},
                {SEX_KEY, sex},
                {TYPE_KEY, type},
                {MOBILE_KEY, mobile},
                {MOBILE_PLATFORM_KEY, mobile_platform},
                {ACCESS_TOKEN_KEY, access_token},
            }
        };
        return objectes;
    }
}
