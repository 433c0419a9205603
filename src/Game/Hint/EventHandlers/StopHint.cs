/*
 * Stops any pending or running hint when the level ends, handling both the won and the lost event
 * with HintController.StopHint.
 */
using Game.Task.Events;

namespace Game.Hint.EventHandlers
{
    public class StopHint : IEventHandler<UserWonLevel>, IEventHandler<UserLostLevel>
    {
        private readonly HintController _hintController;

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
