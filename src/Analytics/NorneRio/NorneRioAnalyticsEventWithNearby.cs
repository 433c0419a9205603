/*
 * Fills used moves, the level's moves and nearby values for derived events, but only while Match3
 * is the current scene.
 */
using Models;
using Scenes;

namespace Analytics.NorneRio
{
    public class NorneRioAnalyticsEventWithNearby : NorneRioAnalyticsEvent
    {
        public NorneRioAnalyticsEventWithNearby()
        {
            if (Model.Root.Player.Scenes.CurrentSceneId != SceneId.Match3) return;

            Value1 = Model.Root.Player.Scenes.Match3.Moves.UsedMoves;
            Value2 = _match3Params.LevelModel.Moves;
            FillNearbyValues();
        }
    }
}
