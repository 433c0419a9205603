/*
 * Builds the end-game event for a lost level from the current match-3 scene parameters and the
 * level's saved progress. It records score, try count, season, packed targets, flame mode and move
 * counts, and uses the defeat reason as the label.
 */
using Analytics.Main.Events.Match3.Components;
using Match3;
using Match3.Worlds;
using Scenes.Match3.Tasks;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Models;
using Scenes;
using Utils.Extensions;

namespace Analytics.Main.Events.Match3.StartEnd
{
    public class LoseGameEvent : MainAnalyticsEvent
    {
        public LoseGameEvent(LevelDefeatReason levelDefeatReason)
        {
            EventId = "2.6";
            EventName = "lose game";
            EventCategory = "end game";
            Screen = "level lose";

            // Requires Match3 scene params to exist, because their members are read directly.
            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            var progress = Model.Root.Player.Progress.GetLevel(match3Params.LevelInfo);
            EventValue = progress.Score;
            EventCount = progress.LevelTryCount;
            
            if (match3Params.LevelInfo.LevelWorld == LevelWorld.Classic)
                Value5 = ((ClassicWorldLevelInfo)match3Params.LevelInfo).SeasonNumber + 1;

            Value6 = LevelTargetGetter.Get(match3Params.LevelModel.Tasks.LevelTasks);
            Text1 = match3Params.IsX2Mode ? "flame" : string.Empty;

            var movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
            EventLabel = levelDefeatReason.FastToString();
        }
    }
}
