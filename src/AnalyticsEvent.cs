/*
 * Builds one analytics record. The constructor takes a snapshot of the player's balances and level
 * position from UserDataHolder and the current scene, and the caller fills the remaining public
 * fields. ToDictionary then maps every field to its wire key. ToStringDictionary and ToJsonString
 * are two encodings of that same map, so a field added to the class reaches the output only once
 * it is added to ToDictionary.
 */
using System.Collections.Generic;
using Scenes;
using Game;

/// <summary>
/// Fields not set by the constructor or the caller keep their defaults: 0 for ints and null for
/// strings. Both defaults still appear in the output.
/// </summary>
public class AnalyticsEvent : IAnalycicsObject
{
    /// <summary>
    /// These are the key names for the serialized event. ToDictionary writes the same strings as
    /// literals, so renaming a key means changing both places.
    /// </summary>
    private const string EVENT_ID_KEY = "event_id";

    private const string EVENT_NAME_KEY = "event";

    private const string EVENT_CATEGORY_KEY = "event_category";

    private const string EVENT_LABEL_KEY = "event_label";

    private const string EVENT_VALUE_KEY = "event_value";

    private const string EVENT_COUNT_KEY = "event_count";

    private const string COIN_OPERATIONS_KEY = "coin_operations";

    private const string ITEM_OPERATIONS_KEY = "item_operations";

    private const string VALUE2_KEY = "value2";

    private const string VALUE3_KEY = "value3";

    private const string VALUE4_KEY = "value4";

    private const string VALUE5_KEY = "value5";

    private const string VALUE6_KEY = "value6";

    private const string TEXT1_KEY = "text1";

    private const string TEXT2_KEY = "text2";

    private const string TEXT3_KEY = "text3";

    private const string SCREEN_KEY = "screen";

    private const string SCREEN_RESOLUTION_KEY = "screen_resolution";

    private const string BALANCE_COIN_KEY = "balance_coin";

    private const string BALANCE_ITEM_KEY = "balance_item";

    private const string BALANCE_ATTEMPTS_KEY = "balance_attempts";

    private const string LOCATION_STAR_TOTAL_KEY = "location_star_total";

    private const string LEVEL_KEY = "level";

    private const string LEVEL_LABEL_KEY = "level_label";

    private const string MAX_LEVEL_KEY = "max_level";

    private const string GAME_COUNT_KEY = "game_count";

    private const string LOCATION_MODE_KEY = "location_mode";

    private const string APP_VERSION_KEY = "app_version";

    private const string ENVIRONMENT_KEY = "environment";

    private const string IDFV_GADID_KEY = "idfv_gadid";

    private const string ANDROID_ID_KEY = "android_id";

    private const string DEVICE_LANGUAGE_KEY = "device_language";

    private const string DEVICE_MANUFACTURER_KEY = "device_manufacturer";

    private const string DEVICE_MODEL_KEY = "device_model";

    private const string DEVICE_NETWORK_KEY = "device_network";

    private const string UID_KEY = "uid";

    private const string USER_AGE_APP_KEY = "user_age_app";

    private const string USER_GENDER_APP_KEY = "user_gender_app";

    private const string USER_COUNTRY_APP_KEY = "user_country_app";

    private const string USER_CITY_APP_KEY = "user_city_app";

    private const string USER_FRIENDS_TOTAL_KEY = "user_friends_total";

    private const string USER_FRIENDS_APP_KEY = "user_friends_app";

    private const string USER_FRIENDS_INVITABLE_KEY = "user_friends_invitable";

    private const string AUTH_PLATFORM_KEY = "auth_platform";

    private const string INSTALL_TIME_KEY = "install_time";

    private const string APP_ID_KEY = "app";

    private const string OS_NAME_KEY = "os_name";

    private const string OS_VERSION_KEY = "os_version";

    /// <summary>
    /// The scene controller and params repository are read only inside the constructor, to work out
    /// level and location_mode.
    /// </summary>
    private readonly IScenesController _scenesController;

    private readonly SceneParamsRepository _sceneParamsRepository;

    /// <summary>
    /// The public field names mostly match their keys, except event_name, which is written as
    /// "event", and app_id, which is written as "app".
    /// </summary>
    public string event_id;

    public string event_name;

    public string event_category;

    public string event_label;

    public int event_value;

    public int event_count;

    public int coin_operations;

    public int item_operations;

    public int value2;

    public int value3;

    public int value4;

    public int value5;

    public int value6;

    public string text1;

    public string text2;

    public string text3;

    public string screen;

    public int balance_coin;

    public int balance_item;

    public int balance_attempts;

    public int location_star_total;

    public int level;

    public string level_label;

    public int max_level;

    public int game_count;

    public string location_mode;

    public string app_id;

    public string app_version;

    public string environment;

    public string idfv_gadid;

    public string android_id;

    public string device_language;

    public string device_manufacturer;

    public string device_model;

    public int device_network;

    public string screen_resolution;

    public string os_name;

    public string os_version;

    public string install_time;

    public string uid;

    public int user_age_app;

    public string user_gender_app;

    public string user_country_app;

    public string user_city_app;

    public int user_friends_total;

    public int user_friends_app;

    public int user_friends_invitable;

    public string auth_platform;

    public AnalyticsEvent(IScenesController scenesController, SceneParamsRepository sceneParamsRepository)
    {
        _scenesController = scenesController;
        _sceneParamsRepository = sceneParamsRepository;
        // Balances are read when the event is built, not when it is sent, so a delay between the
        // two can report stale values.
        balance_coin = UserDataHolder.GetCoins();
        // The item balance is the sum of the Line, Single and Mixer bonus counts. With 2, 0 and 3
        // it gives 5.
        balance_item = UserDataHolder.GetBonus(BonusType.Line) + UserDataHolder.GetBonus(BonusType.Single) + UserDataHolder.GetBonus(BonusType.Mixer);
        balance_attempts = UserDataHolder.GetLives();
        // The constructor always sets level_label to "z"; a caller can overwrite it afterwards.
        level_label = "z";
        // Level data comes from GameParams only in the Game scene. Every other scene reports level
        // 0 and the default mode.
        if (_scenesController.CurrentScene == SceneId.Game)
        {
            GameParams gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            if (gameParams.LevelType == LevelType.CommonLevel)
            {
                location_mode = "default";
                // The value is a 1-based running number that assumes 20 levels per season, with
                // Season and Level zero-based. Season 2, Level 4 gives 2*20+4+1 = 45.
                level = gameParams.Season * 20 + gameParams.Level + 1;
            }
            else
            {
                location_mode = "paywall";
                // Paywall levels ignore the season, so Level 4 gives 5 whatever the season.
                level = gameParams.Level + 1;
            }
        }
        else
        {
            location_mode = "default";
            level = 0;
        }
        // max_level uses the same season*20+level+1 formula as level. When there is no
        // opened-level record it stays 0.
        OpenedLevelData openedLevel = UserDataHolder.GetOpenedLevel();
        if (openedLevel != null)
        {
            max_level = openedLevel.OpenedSeason * 20 + openedLevel.OpenedLevel + 1;
        }
    }

    public string ToJsonString()
    {
        // Serializes the dictionary built by ToDictionary through the JsonObject.JSON helper.
        JsonObject.JSON jSON = new JsonObject.JSON();
        jSON.fields = ToDictionary();
        return jSON.serialized;
    }

    /// <summary>
    /// A value left null gives a null string; the key is still kept.
    /// </summary>
    public Dictionary<string, string> ToStringDictionary()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        Dictionary<string, object> dictionary2 = ToDictionary();
        foreach (KeyValuePair<string, object> item in dictionary2)
        {
            // Boxed ints become their decimal text, for example 45 becomes "45".
            dictionary.Add(item.Key, item.Value?.ToString());
        }
        return dictionary;
    }

    /// <summary>
    /// Each call builds a new dictionary with 48 entries, with int fields boxed as objects. Add
    /// would throw on a repeated key, so every key literal here must stay unique.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("event_id", event_id);
        dictionary.Add("event", event_name);
        dictionary.Add("event_category", event_category);
        dictionary.Add("event_label", event_label);
        dictionary.Add("event_value", event_value);
        dictionary.Add("event_count", event_count);
        dictionary.Add("coin_operations", coin_operations);
        dictionary.Add("item_operations", item_operations);
        dictionary.Add("value2", value2);
        dictionary.Add("value3", value3);
        dictionary.Add("value4", value4);
        dictionary.Add("value5", value5);
        dictionary.Add("value6", value6);
        dictionary.Add("text1", text1);
        dictionary.Add("text2", text2);
        dictionary.Add("text3", text3);
        dictionary.Add("screen", screen);
        dictionary.Add("balance_coin", balance_coin);
        dictionary.Add("balance_item", balance_item);
        dictionary.Add("balance_attempts", balance_attempts);
        dictionary.Add("location_star_total", location_star_total);
        dictionary.Add("level", level);
        dictionary.Add("level_label", level_label);
        dictionary.Add("max_level", max_level);
        dictionary.Add("game_count", game_count);
        dictionary.Add("location_mode", location_mode);
        dictionary.Add("app", app_id);
        dictionary.Add("app_version", app_version);
        dictionary.Add("environment", environment);
        dictionary.Add("idfv_gadid", idfv_gadid);
        dictionary.Add("android_id", android_id);
        dictionary.Add("device_language", device_language);
        dictionary.Add("device_manufacturer", device_manufacturer);
        dictionary.Add("device_model", device_model);
        dictionary.Add("screen_resolution", screen_resolution);
        dictionary.Add("device_network", device_network);
        dictionary.Add("install_time", install_time);
        dictionary.Add("os_name", os_name);
        dictionary.Add("os_version", os_version);
        dictionary.Add("uid", uid);
        dictionary.Add("user_age_app", user_age_app);
        dictionary.Add("user_gender_app", user_gender_app);
        dictionary.Add("user_country_app", user_country_app);
        dictionary.Add("user_city_app", user_city_app);
        dictionary.Add("user_friends_total", user_friends_total);
        dictionary.Add("user_friends_app", user_friends_app);
        dictionary.Add("user_friends_invitable", user_friends_invitable);
        dictionary.Add("auth_platform", auth_platform);
        return dictionary;
    }
}
