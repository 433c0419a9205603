/*
 * Stops any pending or running hint when the level is won or lost. One class handles both events
 * with the same body, and HintController registers it in Initialize.
 */
using Mitaro.TreasureHunters.Game.Task.Events;

namespace Mitaro.TreasureHunters.Game.Hint.EventHandlers
{
    public class StopHint : 
        IEventHandler<UserWonLevel>,
        IEventHandler<UserLostLevel>
    {
        readonly HintController _hintController;
        
        public StopHint(HintController hintController)
        {
            _hintController = hintController;
        }
        
        public void Handle(UserWonLevel eventMessage)
        {
            _hintController.StopHint();
        }

        public void Handle(UserLostLevel eventMessage)
        {
            _hintController.StopHint();
        }
    }
}
