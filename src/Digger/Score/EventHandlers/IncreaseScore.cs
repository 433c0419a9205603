/*
 * Turns a collected treasure into points and adds them to the score controller.
 */
using Digger.Events;

namespace Digger.Score.EventHandlers
{
    public class IncreaseScore : IEventHandler<TreasureCollected>
    {
        private readonly ScoreController _scoreController;

        public IncreaseScore(ScoreController scoreController)
        {
            _scoreController = scoreController;
        }

        public void Handle(TreasureCollected eventMessage)
        {
            // Types X1 to X4 give 10, 20, 30 and 40 points. Any other type leaves score at 0, yet
            // AddScore still runs and just refreshes the view.
            int score = 0;

            switch (eventMessage.TreasureType)
            {
                case TreasureModel.Type.X1:
                    score = 10;
                    break;
                case TreasureModel.Type.X2:
                    score = 20;
                    break;
                case TreasureModel.Type.X3:
                    score = 30;
                    break;
                case TreasureModel.Type.X4:
                    score = 40;
                    break;
            }

            _scoreController.AddScore(score);
        }
    }
}
