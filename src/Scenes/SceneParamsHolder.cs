/*
 * Stores one parameters object per scene for the next load. Adding replaces any earlier value.
 * Reading returns null when the scene has none or the stored object is not of type T.
 */
using System.Collections.Generic;

namespace Scenes
{
    public class SceneParamsHolder
    {
        private Dictionary<SceneId, BaseSceneParams> _params = new Dictionary<SceneId, BaseSceneParams>();

        public void AddParams(SceneId scene, BaseSceneParams @params)
        {
            if (!_params.ContainsKey(scene))
            {
                _params.Add(scene, null);
            }

            _params[scene] = @params;
        }

        public T GetParams<T>(SceneId scene) where T : class
        {
            if (!_params.ContainsKey(scene))
            {
                return null;
            }

            return _params[scene] as T;
        }
    }
}
