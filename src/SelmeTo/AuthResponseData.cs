/*
 * Holds the data section of an authentication reply and fills its Player from the nested player
 * object.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class AuthResponseData
    {
        private const string PLAYER_KEY = "player";
        public readonly Player Player = new Player();

        public void ReadFromJson(JSON jsonObject)
        {
            Player.ReadFromJson(jsonObject.ToJSON(PLAYER_KEY));
        }
    }
}
