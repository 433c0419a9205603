// The rewrite's scene switcher (no file of the project held it), written from its callers:
// ScenesManager.LoadScene(SceneId[, params]) and ScenesManager.GetSceneParams<T>(SceneId). The primary switches its
// scenes through IScenesController and never calls this.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Scenes
{
    /// <summary>
    /// Keeps the last launch data given for each scene and loads the scene of that name.
    /// </summary>
    public static class ScenesManager
    {
        private static readonly Dictionary<SceneId, ISceneParams> _sceneParams = new Dictionary<SceneId, ISceneParams>();

        public static void LoadScene(SceneId sceneId, ISceneParams sceneParams = null)
        {
            _sceneParams[sceneId] = sceneParams;
            SceneManager.LoadScene(sceneId.ToString());
        }

        /// <summary>
        /// Null when the scene was loaded without launch data of that type.
        /// </summary>
        public static T GetSceneParams<T>(SceneId sceneId) where T : class, ISceneParams
        {
            ISceneParams sceneParams;
            return _sceneParams.TryGetValue(sceneId, out sceneParams) ? sceneParams as T : null;
        }
    }
}
