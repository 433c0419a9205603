/*
 * Request parameter types that ServerController reads when building messages. They carry identity
 * and social data for authentication, plus the level, season or post kind for specific calls, and
 * each type writes its extra fields into a message through PrepareMessage.
 */
using System;
using System.Collections.Generic;
using Object = System.Object;

[Serializable]
public class AuthRequestData :BaseRequestData
{
    public List<String> Friends;
    
    public string FirstName;
    public string LastName;
    public string AccessToken;
    public string SecretKey;
    public int sex;
    public Social.SocialNetworkType type;



    /// <summary>
    /// The name fields default to the value mobile, and the friend list starts empty rather than
    /// null.
    /// </summary>
    public AuthRequestData()
    {
        Friends = new List<string>();
        FirstName = "mobile";
        LastName = "mobile";
    }
}


public class BestScoreRequestData: AuthRequestData
{
    public int level;
    public int season;
    public void PrepareMessage(BestScoreMessage message)
    {
        message.@params.level = level;
        message.@params.season = season;
        message.@params.type = GetNetworkKey(type);
    }
}

public class BaseRequestData
{
    public string Id;
    
    /// <summary>
    /// Maps a network type to the server's short key; any unlisted type falls back to fb.
    /// </summary>
    protected string GetNetworkKey(Social.SocialNetworkType type)
    {
        switch (type)
        {
            case Social.SocialNetworkType.Facebook:
                return "fb";
            case Social.SocialNetworkType.OK:
                return "ok";
            case Social.SocialNetworkType.VK:
                return "vk";
            default:
                return "fb";
        }
    }
}

public class PostRequestData : AuthRequestData
{
    public PostMessageType requestType;
    public void PrepareMessage(PostServerMessage message)
    {
        Log.Info("PostRequestData: PrepareMessage: " + requestType);
        // Lives sets only the event name, while LivesGift also replaces the message method; other
        // types leave both unchanged.
        switch (requestType)
        {
            case PostMessageType.Lives:
            {
                message.@params.name = "get_life";
                break;
            }
            case PostMessageType.LivesGift:
            {
                message.@params.name = "life_gift";
                message.method = "user_events/gift_life_friends_today"; 
                break;
            }
        }
        // Runs for every request type and places the friend list in the nested params.
        message.@params.@params = Friends;
    }
}
