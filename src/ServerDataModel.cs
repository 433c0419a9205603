/// <summary>
/// Plain holders for server answers, with fields named as in the JSON they mirror. Each response
/// has a success flag from BaseServerResponse. The auth and sync answers add a data object whose
/// nested holders are created up front, so they start non-null. BestScoreResponse takes the auth
/// answer's shape unchanged.
/// </summary>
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
        /// An id of -1 means no error, so IsEmpty stays true until a response sets an id; an error
        /// with id 0 still counts as an error.
        /// </summary>
        public int id = -1;

        public bool IsEmpty()
        {
            return id == -1;
        }
    }
}
