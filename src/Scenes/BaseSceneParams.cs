/*
 * Empty base for data passed to a scene when it is loaded.
 */
namespace Scenes
{
    public class BaseSceneParams
    {   
    }
}
