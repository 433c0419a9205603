/*
 * Stores and loads the game's local data blocks in Unity PlayerPrefs, one key per block. A Write
 * method serializes a model to a JSON string, passes it through Encrypt (XOR with SECRET_KEY, then
 * UTF-8 and Base64) and calls PlayerPrefs.Save. The matching Read method checks the key, runs
 * Decrypt and fills a new model, so a missing key yields that default model. Friends' best scores
 * differ: they are kept as plain JSON under one key per season and level, with no Save call, and a
 * missing key gives null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;
using System.Text;
using Social;
using ServerDataModel;

public static class PlayerPrefsSaver
{
    const string USER_DATA_KEY = "UserData";
    const string SOCIAL_DATA_KEY = "SocialData";
    const string USER_OPTIONS_KEY = "OptionsData";
    const string VIRAL_DATA_KEY = "ViralData";
    const string LEVELS_TOP_DATA_KEY = "LevelsTopData";
    const string SOCIAL_DATA_CONTAINER = "SocialDataContrainer";
    const string ACTIONS_DATA_KEY = "Actions";
    const string FRIENDS_BEST_SCORE_KEY = "FriendsBestScore{0};{1}";
    const string OFFER_WALL_CACHE_DATA = "offer_wall_cache";
    /// <summary>
    /// XOR key that EncryptOrDecrypt applies to every character; changing it makes every value
    /// written earlier through Encrypt unreadable.
    /// </summary>
    const int SECRET_KEY = 18;

    #region UserData
    public static void WriteUserData(UserData data)
    {
        string jsonString = data.ToJsonString();
        PlayerPrefs.SetString(USER_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }

    public static UserData ReadUserData()
    {
        UserData userData = new UserData();
        if (PlayerPrefs.HasKey(USER_DATA_KEY))
        {
            // Any exception from Base64 decoding or parsing is swallowed, so a damaged value
            // returns the UserData as it stands instead of throwing.
            try
            {
                userData.ReadFormJson(Decrypt(PlayerPrefs.GetString(USER_DATA_KEY)));
            }
            catch (Exception)
            {
            }
        }

        return userData;
    }
    #endregion
    #region SocialData
    public static void WriteSocialData(SocialData data)
    {
        string jsonString = data.ToJsonString();
        PlayerPrefs.SetString(SOCIAL_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }

    public static SocialData ReadSocialData()
    {
        SocialData socialData = new SocialData();
        // Unlike ReadUserData there is no try block here: a stored value that is not valid Base64
        // makes Convert.FromBase64String throw out of this method.
        if (PlayerPrefs.HasKey(SOCIAL_DATA_KEY))
        {
            string value = Decrypt(PlayerPrefs.GetString(SOCIAL_DATA_KEY));
            JSON serializedData = new JSON(value);
            socialData.ReadFromJson(serializedData);
        }
        return socialData;
    }
    #endregion

    #region UserOptions
    public static UserOptions ReadUserOptions()
    {
        UserOptions userData = new UserOptions();
        // Same pattern as ReadSocialData: an absent key returns default UserOptions, and a corrupt
        // value throws to the caller.
        if (PlayerPrefs.HasKey(USER_OPTIONS_KEY))
        {
            string value = Decrypt(PlayerPrefs.GetString(USER_OPTIONS_KEY));
            userData.ReadFromJson(new JSON(value));
        }
        return userData;
    }

    public static void WriteUserOptions(UserOptions options)
    {
        string jsonString = options.ToJsonString();
        PlayerPrefs.SetString(USER_OPTIONS_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }
    #endregion

    #region ViralData
    public static void WriteViralData(ViralDataModel.ViralData data)
    {
        string jsonString = data.ToJsonString();
        PlayerPrefs.SetString(VIRAL_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }

    public static ViralDataModel.ViralData ReadViralData()
    {
        ViralDataModel.ViralData viralData = new ViralDataModel.ViralData();
        if (PlayerPrefs.HasKey(VIRAL_DATA_KEY))
        {
            // The decrypted string goes straight to the model's own string reader, without a JSON
            // object being built here.
            viralData.ReadFromJson(Decrypt(PlayerPrefs.GetString(VIRAL_DATA_KEY)));
        }
        return viralData;
    }
    #endregion
    #region SocialAData
    public static void WriteSocialDataContainer(SocialDataContainer data)
    {
        string jsonString = data.ToJsonObject().serialized;
        PlayerPrefs.SetString(SOCIAL_DATA_CONTAINER, Encrypt(jsonString));
        PlayerPrefs.Save();
    }

    public static SocialDataContainer ReadSocialDataContainer()
    {
        SocialDataContainer dataContainer = new SocialDataContainer();
        if (PlayerPrefs.HasKey(SOCIAL_DATA_CONTAINER))
        {
            JSON serializedData = new JSON(Decrypt(PlayerPrefs.GetString(SOCIAL_DATA_CONTAINER)));
            dataContainer.ReadFromJson(serializedData);
        }
        return dataContainer;
    }

    /// <summary>
    /// Deletes the key without calling PlayerPrefs.Save, so the removal reaches disk only when
    /// prefs are next saved.
    /// </summary>
    public static void CleanSocialDataContainer()
    {
        PlayerPrefs.DeleteKey(SOCIAL_DATA_CONTAINER);
    }
    #endregion
    #region FriendsBestScore

    public static Social.FriendsBestScore GetFriendsBestScore(int seasonIndex, int levelIndex)
    {
        // Season goes into {0} and level into {1}, so season 3, level 7 gives the key
        // "FriendsBestScore3;7".
        string key = String.Format(FRIENDS_BEST_SCORE_KEY, seasonIndex, levelIndex);
        if (PlayerPrefs.HasKey(key))
        {
            string bestScoreAsString = PlayerPrefs.GetString(key);
            Social.FriendsBestScore bestScore = new Social.FriendsBestScore();
            bestScore.ReadFromJson(new JSON(bestScoreAsString));
            return bestScore;
        }
        return null;
    }

    public static void AddFriendsBestScore(Social.FriendsBestScore data, int seasonIndex, int levelIndex)
    {
        string key = String.Format(FRIENDS_BEST_SCORE_KEY, seasonIndex, levelIndex);
        // Stored as plain JSON, not passed through Encrypt, which is why GetFriendsBestScore
        // parses it directly. No Save call is made here.
        PlayerPrefs.SetString(key, data.ToJsonObject().serialized);
    }

    public static void CleanFriendsBestScore()
    {
        // Removes keys only for seasons 0 to 50 and levels 0 to 19, which is 51 × 20 = 1020 keys.
        // Scores stored under indices outside these ranges stay in PlayerPrefs.
        for (int seasonIndex = 0; seasonIndex < 51; seasonIndex++)
        {
            for (int levelIndex = 0; levelIndex < 20; levelIndex++)
            {
                string key = String.Format(FRIENDS_BEST_SCORE_KEY, seasonIndex, levelIndex);
                PlayerPrefs.DeleteKey(key);
            }
        }
    }

    #endregion
    #region ActionsData
    [Obsolete("Actions are deprecated, please use popup windows instead.")]
    public static void WriteActionsData(PopupWindows.ActionsData data)
    {
        string jsonString = data.ToJsonObject().serialized;
        PlayerPrefs.SetString(ACTIONS_DATA_KEY, Encrypt(jsonString));
        PlayerPrefs.Save();
    }

    [Obsolete("Actions are deprecated, please use popup windows instead.")]
    public static PopupWindows.ActionsData ReadActionsData()
    {
        PopupWindows.ActionsData popupdata = new PopupWindows.ActionsData();
        if (PlayerPrefs.HasKey(ACTIONS_DATA_KEY))
        {
            JSON serializedData = new JSON(Decrypt(PlayerPrefs.GetString(ACTIONS_DATA_KEY)));
            popupdata.ReadFromJson(serializedData);
        }
        return popupdata;
    }
    #endregion
    #region OfferWallCacheData
    /// <summary>
    /// Each stored banner image is kept as its id, file path and expiry (in ticks).
    /// </summary>
    public static void WriteOfferWallCacheData(OfferWallCacheData data)
    {
        var items = new List<JSON>();
        foreach (OfferWallCacheItem item in data.Items)
        {
            JSON itemJson = new JSON();
            itemJson["ID"] = item.ID;
            itemJson["Path"] = item.Path;
            // The expiry is stored as DateTime ticks, a long, and ReadOfferWallCacheData rebuilds
            // it with new DateTime(ticks); the DateTime Kind is not kept.
            itemJson["ExpirationDate"] = item.ExpirationDate.Ticks;
            items.Add(itemJson);
        }
        JSON json = new JSON();
        json["Items"] = items;
        PlayerPrefs.SetString(OFFER_WALL_CACHE_DATA, Encrypt(json.serialized));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing or unreadable value gives an empty cache, so the banners are downloaded again.
    /// </summary>
    public static OfferWallCacheData ReadOfferWallCacheData()
    {
        OfferWallCacheData data = new OfferWallCacheData();
        if (PlayerPrefs.HasKey(OFFER_WALL_CACHE_DATA))
        {
            try
            {
                JSON json = new JSON(Decrypt(PlayerPrefs.GetString(OFFER_WALL_CACHE_DATA)));
                // If ToArray returns null, the empty fallback turns that into zero iterations
                // instead of an exception.
                foreach (JSON itemJson in json.ToArray<JSON>("Items") ?? new JSON[0])
                {
                    data.Items.Add(new OfferWallCacheItem
                    {
                        ID = itemJson.ToInt("ID"),
                        Path = itemJson.ToString("Path"),
                        ExpirationDate = new DateTime(itemJson.ToLong("ExpirationDate"))
                    });
                }
            }
            catch (Exception)
            {
            }
        }
        return data;
    }
    #endregion
    static string Encrypt(string input)
    {
        // Characters are XORed first, then the result is encoded as UTF-8 and Base64, so the
        // stored text holds only Base64 characters. Decrypt undoes the same steps in reverse
        // order.
        string encryptedBeforeBase64 = EncryptOrDecrypt(input, SECRET_KEY);
        string encrypted = Convert.ToBase64String(Encoding.UTF8.GetBytes(encryptedBeforeBase64));
        return encrypted;
    }

    static string Decrypt(string input)
    {
        // Reverses Encrypt: Base64 to bytes, bytes to UTF-8 text, then the same XOR, which
        // restores the original because XOR with one key applied twice cancels out.
        string base64Decoded = Encoding.UTF8.GetString(Convert.FromBase64String(input));
        string decrypted = EncryptOrDecrypt(base64Decoded, SECRET_KEY);
        return decrypted;
    }

    static string EncryptOrDecrypt(string text, int key)
    {
        var result = new StringBuilder();
        for (int c = 0; c < text.Length; c++)
        {
            int charAsInt = Convert.ToInt32(text[c]);
            // Each UTF-16 code unit is XORed with the key. With key 18 the character '{' (123)
            // becomes 105, which is 'i', and 105 XOR 18 gives 123 again.
            charAsInt = charAsInt ^ key;
            result.Append((char)charAsInt);
        }
        return result.ToString();
    }
}
