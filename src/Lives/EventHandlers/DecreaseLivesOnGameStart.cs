// The game's own code, written from its callers: UserDataHolder.EndBattle gives the life back on a win,
// the lives panel shows it as not yet lost until the defeat window switches it to LivesMode.Real, and the
// windows let a normal or paywall level start only with a life left (as the older TaskController spent one
// when a level started).
using GameStart.Events;

namespace Lives.EventHandlers
{
    /// <summary>
    /// A normal or paywall level takes one life when it starts; a win gives it back.
    /// </summary>
    public class DecreaseLivesOnGameStart : IEventHandler<GameStartRequired>
    {
        private readonly ILivesController _livesController;

        public DecreaseLivesOnGameStart(ILivesController livesController)
        {
            _livesController = livesController;
        }

        public void Handle(GameStartRequired eventMessage)
        {
            if (eventMessage.Params.LevelType == LevelType.Normal || eventMessage.Params.LevelType == LevelType.PayWall)
            {
                _livesController.DecreaseLives();
            }
        }
    }
}
