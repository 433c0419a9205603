/*
 * On initialization, registers the StartGame handler so GameStartRequired messages start levels.
 */
using GameStart.EventHandlers;
using Zenject;

namespace GameStart
{
    public class GameStartController : IInitializable
    {
        public GameStartController()
        {
        }

        public void Initialize()
        {
            EventSubscriptions.Add<StartGame>();
        }
    }
}
