/*
 * Sends analytics events when a game ends and when the user activates a booster. Both events
 * report the reward tier for the current score, the number of used moves and the stone eater's
 * column and row. The booster event also carries the booster type from the message.
 */
using Analytics.Main;
using Digger.Events;
using Digger.Moves;
using Digger.Score;

namespace Digger.EventHandlers
{
    public class SendAnalytics :
        IEventHandler<GameEnded>,
        IEventHandler<UserActivatedBooster>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly ScoreController _scoreController;
        private readonly MovesController _movesController;
        private readonly GroundModel _groundModel;

        public SendAnalytics(IMainAnalyticsController mainAnalyticsController, ScoreController scoreController, MovesController movesController, GroundModel groundModel)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _scoreController = scoreController;
            _movesController = movesController;
            _groundModel = groundModel;
        }

        public void Handle(GameEnded eventMessage)
        {
            // The reward id is looked up from the score at the moment the event arrives. At game
            // end, that is the final score.
            var currentReward = Constants.GetRewardInfoForScore(_scoreController.Score);
            var coords = _groundModel.StoneEater.Coords;
            _mainAnalyticsController.SendDiggerEndMetaEvent(_scoreController.Score, currentReward.Id, _movesController.UsedMoves, coords.Column, coords.Row);
        }

        public void Handle(UserActivatedBooster eventMessage)
        {
            var currentReward = Constants.GetRewardInfoForScore(_scoreController.Score);
            var coords = _groundModel.StoneEater.Coords;
            // The snapshot is taken from the score, the moves and the stone eater position current
            // when the booster event arrives.
            _mainAnalyticsController.SendDiggerUseBoosterEvent(eventMessage.BoosterType, currentReward.Id, _movesController.UsedMoves, coords.Column, coords.Row);
        }
    }
}
