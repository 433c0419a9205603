// The game's own code, written from its callers: ServerController/ServerWorker.SyncImpl read it
// from the player/sync answer; SocialController and UserDataHolder.ChangeLocalData read sync and
// server_time; BasePlayerData converts its countdowns with UnixTimeStampToDateTime.
using System;
using JsonObject;

namespace ServerDataModel
{
    /// <summary>
    /// Answer to player/sync: the player's saved progress and social mail, and the server time.
    /// </summary>
    public class SyncResponse : BaseServerResponse
    {
        public BasePlayerData sync;
        public DateTime server_time;
        private const string SYNC_KEY = "sync";
        private const string SERVER_TIME_KEY = "server_time";

        public SyncResponse()
            : base()
        {
            sync = new BasePlayerData();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            sync.ReadFromJson(jsonObject.ToJSON(SYNC_KEY));
            server_time = UnixTimeStampToDateTime(jsonObject.ToLong(SERVER_TIME_KEY));
        }

        /// <summary>
        /// Unix seconds to a UTC date; server_time and the countdowns use the same conversion.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp);
        }
    }
}
