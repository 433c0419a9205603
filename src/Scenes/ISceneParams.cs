namespace Scenes
{
    /// <summary>
    /// Launch data of the rewrite's scenes, handed to ScenesManager.LoadScene and read back through
    /// ScenesManager.GetSceneParams.
    /// </summary>
    public interface ISceneParams
    {
    }
}
