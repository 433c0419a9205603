/*
 * Carries the level's GameParams; GameController.Initialize publishes it.
 */
namespace Game.Game.Events
{
    public class GameInitialized
    {
        public GameParams GameParams { get; private set; }

        public GameInitialized(GameParams gameParams)
        {
            GameParams = gameParams;
        }
    }
}
