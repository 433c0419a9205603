/*
 * Empty base type for per-scene parameters passed to LoadScene and stored per scene.
 */
namespace Mitaro.TreasureHunters.Scenes
{
    public class BaseSceneParams
    {
    }
}
