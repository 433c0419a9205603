using System;
using Models.Roots.Players.Resources.Lives;
using Models.Roots.Players.Resources.Lives.Signals;
using Modules.Lives.Timers;

// The lives module's manager (no file of the project held it), written from its callers: UnlimitedLivesRewardApplier
// adds an unlimited lives period in seconds (it runs on from the end of one already running), and the lives window's
// analytics read LivesTimerValue, the seconds left on the running lives timer. The rewrite's lives model keeps only
// the count and the unlimited period's end, so the unlimited period is the one timer it can count; with none
// running the value is 0. Readers learn of a new period through LivesTimerHasBeenChanged.
namespace Modules.Lives
{
    public class LivesManager
    {
        private readonly LivesModel _livesModel;
        private readonly LivesTimerHasBeenChanged _livesTimerHasBeenChanged;

        public LivesManager(LivesModel livesModel, LivesTimerHasBeenChanged livesTimerHasBeenChanged)
        {
            _livesModel = livesModel;
            _livesTimerHasBeenChanged = livesTimerHasBeenChanged;
        }

        public int LivesTimerValue
        {
            get
            {
                if (!_livesModel.AreLivesUnlimited())
                {
                    return 0;
                }

                return (int) Math.Ceiling((_livesModel.UnlimitedLivesEndTime - DateTime.UtcNow).TotalSeconds);
            }
        }

        public void AddUnlimitedLivesPeriod(int seconds)
        {
            DateTime start = _livesModel.AreLivesUnlimited() ? _livesModel.UnlimitedLivesEndTime : DateTime.UtcNow;

            _livesModel.UnlimitedLivesEndTime = start.AddSeconds(seconds);
            _livesModel.SetDirty();
            _livesTimerHasBeenChanged.Fire(LivesTimerId.Unlimited);
        }
    }
}
