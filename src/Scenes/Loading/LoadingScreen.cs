// The rewrite's loading screen (no file of the project held it), written from its callers, which only ask IsActive
// to ignore clicks while a scene is loading.
using Utils;

namespace Scenes.Loading
{
    /// <summary>
    /// A screen object that is active while a scene loads.
    /// </summary>
    public class LoadingScreen : MonoBeh
    {
        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }
    }
}
