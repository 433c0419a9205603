/*
 * Keeps the latest parameters per scene. AddParams replaces any earlier entry, including with
 * null, and GetParams returns null for an unknown scene or for parameters that are not of type T.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Scenes
{
    public class SceneParamsRepository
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
