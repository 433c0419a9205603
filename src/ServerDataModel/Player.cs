/*
 * Holds player state from the authentication response. Its ReadFromJson reads only the long
 * "session" value and does not call the base reader, so the inherited level and bag maps stay
 * empty after parsing.
 */
using UnityEngine;
using JsonObject;
using ServerDataModel;

namespace ServerDataModel
{
    public class Player : BaseLevelsContainer
    {
        public long session;
        private const string LEVELS_COMPLETE_KEY = "levels_complete";
        private const string OPENED_BAGS_KEY = "opened_bags";
        private const string SESSION_KEY = "session";

        public Player()
        {
            
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            session = jsonObject.ToLong(SESSION_KEY);
        }
    }
}
