/*
 * Keeps one parameter object per scene, replaced on each AddParams, so a loaded scene can fetch
 * what its caller passed. GetParams returns null for a scene never added or for an object of
 * another type.
 */
using System.Collections.Generic;
using Scenes;

public class SceneParamsRepository
{
    private Dictionary<SceneId, BaseSceneParams> _params = new Dictionary<SceneId, BaseSceneParams>();

    public void AddParams(SceneId scene, BaseSceneParams @params)
    {
        if (!_params.ContainsKey(scene))
            _params.Add(scene, null);
        _params[scene] = @params;
    }

    public T GetParams<T>(SceneId scene) where T : class
    {
        if (!_params.ContainsKey(scene))
            return null;

        return _params[scene] as T;
    }
}
