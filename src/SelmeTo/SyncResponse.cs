// The game's own code, written from its callers: SelmeToServer.SyncImpl reads it from the sync answer and
// the Synchronizer takes the coins, boosters and social mail from Sync; BasePlayerData converts its
// countdowns with UnixTimeStampToDateTime.
using System;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    /// <summary>
    /// Answer to a sync: the success flag, the player's saved state under "sync" and the server time.
    /// </summary>
    public class SyncResponse : ServerResponse
    {
        private const string SYNC_KEY = "sync";
        private const string SERVER_TIME_KEY = "server_time";

        public readonly BasePlayerData Sync = new BasePlayerData();
        public DateTime ServerTime;

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            Sync.ReadFromJson(jsonObject.ToJSON(SYNC_KEY));
            ServerTime = UnixTimeStampToDateTime(jsonObject.ToLong(SERVER_TIME_KEY));
        }

        /// <summary>
        /// Unix seconds to a UTC date.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp);
        }
    }
}
