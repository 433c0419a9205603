/*
 * Builds the end-game event for a won level, recording score, try count, packed targets, flame
 * mode and move counts from the current match-3 scene and saved progress.
 */
using Analytics.Main.Events.Match3.Components;
using Match3;
using Match3.Worlds;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Models;
using Scenes;

namespace Analytics.Main.Events.Match3.StartEnd
{
    public class WinGameEvent : MainAnalyticsEvent
    {
        public WinGameEvent()
        {
            EventId = "2.5";
            EventName = "win game";
            EventCategory = "end game";
            Screen = "level win";

            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            // Only classic-world levels get a season number, and among them only the Classic level
            // type gets a star label.
            if (match3Params.LevelInfo.LevelWorld == LevelWorld.Classic)
            {
                var classicWorldLevelInfo = (ClassicWorldLevelInfo)match3Params.LevelInfo;
                // Season is stored zero-based and reported one-based, so 0 becomes 1.
                Value5 = classicWorldLevelInfo.SeasonNumber + 1;
                if (classicWorldLevelInfo.LevelType == ClassicWorldLevelType.Classic)
                {
                    var info = (ClassicLevelInfo)classicWorldLevelInfo;
                    // Stars for this season and level are read from main progress, so 3 gives the
                    // label 3 stars; other levels get no label.
                    EventLabel = string.Format("{0} stars",
                        Model.Root.Player.Progress.MainProgress.GetStarsForLevel(info.SeasonNumber, info.LevelNumber));
                }
            }

            var progress = Model.Root.Player.Progress.GetLevel(match3Params.LevelInfo);
            EventValue = progress.Score;
            EventCount = progress.LevelTryCount;
            Value6 = LevelTargetGetter.Get(match3Params.LevelModel.Tasks.LevelTasks);
            Text1 = match3Params.IsX2Mode ? "flame" : string.Empty;

            var movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
