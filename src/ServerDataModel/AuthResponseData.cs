/*
 * Wraps the player object of an authentication response; ReadFromJson passes the "player" field to
 * Player.ReadFromJson.
 */
using JsonObject;

namespace ServerDataModel
{
    public class AuthResponseData
    {
        public Player player;
        private const string PLAYER_KEY = "player";

        public AuthResponseData()
        {
            player = new Player();
        }

        public void ReadFromJson(JSON jsonObject)
        {
            player.ReadFromJson(jsonObject.ToJSON(PLAYER_KEY));
        }
    }
}
