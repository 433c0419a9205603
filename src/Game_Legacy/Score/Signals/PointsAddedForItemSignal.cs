/*
 * Declares signals carrying old and new score, and points with their item.
 */
using Zenject;

namespace Game_Legacy.Score.Signals
{
    public class ScoreChangedSignal : Signal<ScoreChangedSignal, int, int> { }
    public class PointsAddedForItemSignal : Signal<PointsAddedForItemSignal, int, BaseItem> { }
}
