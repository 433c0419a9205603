/*
 * Message carrying the GameParams that StartGame fills in and forwards.
 */
using Game;

namespace GameStart.Events
{
    public class GameStartRequired
    {
        public GameParams Params;

        public GameStartRequired(GameParams @params)
        {
            Params = @params;
        }
    }
}
