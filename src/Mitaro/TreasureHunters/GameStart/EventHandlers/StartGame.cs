/*
 * Handles GameStartRequired by filling in the level's GameParams and then loading the game scene
 * with them. Along the way it spends any daily-bonus extra moves, sets x2 mode for MetaworldV2
 * levels from the metaworld booster, and records whether the level was already passed. It also
 * updates the try counters with the level's balance and the mode "normal". Every change is made to
 * the same params object before SceneId.Game is loaded, so the scene receives all of them.
 */
using DailyBonus;
using Game;
using GameStart.Events;
using Metaworld;
using Scenes;

namespace GameStart.EventHandlers
{
    public class StartGame : IEventHandler<GameStartRequired>
    {
        private IScenesController _scenesController;
        private IDailyBonusController _dailyBonusController;
        private ILevelLoadingController _levelLoadingController;
        private IMetaworldController _metaworldController;

        public StartGame(IScenesController scenesController, IDailyBonusController dailyBonusController, ILevelLoadingController levelLoadingController, IMetaworldController metaworldController)
        {
            _scenesController = scenesController;
            _dailyBonusController = dailyBonusController;
            _levelLoadingController = levelLoadingController;
            _metaworldController = metaworldController;
        }

        public void Handle(GameStartRequired eventMessage)
        {
            // The flag is copied into the params before ResetExtraMoves runs, so this level keeps
            // the bonus even though it is now spent.
            bool isExtraMovesAvailable = _dailyBonusController.IsExtraMovesAvailable();
            eventMessage.Params.IsExtraMovesFromDailyBonus = isExtraMovesAvailable;
            if (isExtraMovesAvailable)
            {
                _dailyBonusController.ResetExtraMoves();
            }

            if (eventMessage.Params.LevelType == LevelType.MetaworldV2)
            {
                eventMessage.Params.IsX2Mode = _metaworldController.IsBoosterAttachedToLevel(eventMessage.Params.Level);
            }

            // Computed here so that the game scene receives it along with the other params.
            eventMessage.Params.UserWonThisLevelBefore = UserDataHolder.IsLevelPassed(eventMessage.Params.Season, eventMessage.Params.Level, eventMessage.Params.LevelType);

            LevelFieldData levelFieldData = _levelLoadingController.GetLevelFieldData(eventMessage.Params.Season, eventMessage.Params.Level, eventMessage.Params.LevelType);
            UserDataHolder.UpdateTryCounters(eventMessage.Params.Season, eventMessage.Params.Level, eventMessage.Params.LevelType, levelFieldData.Balance, "normal");

            _scenesController.LoadScene(SceneId.Game, eventMessage.Params);
        }
    }
}
