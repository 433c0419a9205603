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
    /// Names default to "mobile" when the social network gives none.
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
    /// Unknown network types fall back to "fb".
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
        // Friends are sent as the event targets for both kinds of post.
        message.@params.@params = Friends;
    }
}

public class ServerDataModel
{
    
    public class SyncResponse:BaseServerResponse
    {
        public SyncParams data = new SyncParams();
    }

    public class BestScoreResponse:AuthResponse
    {
    }
    
    public class AuthResponse:BaseServerResponse
    {
        public AuthData data = new AuthData();
    }

    public class BaseServerResponse
    {
        public bool success;
    }
    
    public class AuthData
    {
        public AuthResponseData player = new AuthResponseData();
    }
    
    public class AuthResponseData
    {
        public long session = 0;
    }
    
    
    public class SyncParams
    {
        public Inventory inventory = new Inventory();
        public SyncData data = new SyncData();
    }



    public class Inventory
    {
        public int death_ring;
        public int timerobot;
        public int scarab;
        public int tiki;
        public int magnet;
        public int skull;
        public int shield;
        public int professor;
        public int heart;
    }
    
    public class SyncData
    {
        public long last_survey;
        public long life_at;
        public long daily_trying_viral_post;
        public long button_want_post_until;
        public long new_year_time;
        public long hitman_last_popup;
        public long killerduck_time;
        public long killerduck_last_popup;
    }
    
    public class ErrorResponse
    {
        public ErrorData error = new ErrorData();
    }
    
    public class ErrorData
    {
        public string message;
        /// <summary>
        /// -1 means no error id was read, as IsEmpty checks.
        /// </summary>
        public int id = -1;

        public bool IsEmpty()
        {
            return id == -1;
        }
    }
}
