/*
 * A Zenject signal carrying the info of a level that was tapped or auto-started by the arrow.
 */
using Match3.Worlds.LevelInfo;
using Zenject;

namespace Map.Levels.Signals
{
    public class LevelHasBeenClicked : Signal<LevelHasBeenClicked, ILevelInfo>
    {
    }
}
