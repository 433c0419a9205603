/*
 * Social network login record stored as JSON under fixed keys. ReadFromJson and ToJsonString use
 * the same five keys, so a written string reads back into the same fields. The network type
 * travels as its integer value.
 */
using System;
using JsonObject;

public class SocialData
{
    private const string KEY_TYPE = "Type";
    private const string KEY_USER_ID = "UserId";
    private const string KEY_USER_NAME = "UserName";
    private const string KEY_USER_PIC = "UserPic";
    private const string KEY_ACCESS_TOKEN = "AccessToken";
    
    public SocialNetworkType Type;
    public string UserId;
    public string UserName;
    public string UserPic;
    public string AccessToken;

    public SocialData()
    {
    }

    public void ReadFromJson(JSON json)
    {
        Type = (SocialNetworkType) json.ToInt(KEY_TYPE);
        UserId = json.ToString(KEY_USER_ID);
        UserName = json.ToString(KEY_USER_NAME);
        UserPic = json.ToString(KEY_USER_PIC);
        AccessToken = json.ToString(KEY_ACCESS_TOKEN);
    }

    public string ToJsonString()
    {
        JSON json = new JSON();

        // Type is written as an int to match the ToInt read in ReadFromJson.
        json.fields.Add(KEY_TYPE, (int)Type);
        json.fields.Add(KEY_USER_ID, UserId);
        json.fields.Add(KEY_USER_NAME, UserName);
        json.fields.Add(KEY_USER_PIC, UserPic);
        json.fields.Add(KEY_ACCESS_TOKEN, AccessToken);

        return json.serialized;
    }

    /// <summary>
    /// Resets the type, id and token; the user name and picture are kept.
    /// </summary>
    public void Clear()
    {
        Type = SocialNetworkType.None;
        UserId = string.Empty;
        AccessToken = string.Empty;
    }
}
