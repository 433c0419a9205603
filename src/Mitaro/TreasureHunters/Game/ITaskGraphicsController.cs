/*
 * Maps a level target to the name of its sprite.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface ITaskGraphicsController
    {
        string GetSpriteName(LevelTarget levelTarget);
    }
}
