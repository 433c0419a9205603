/*
 * Parameters handed to the intermediate scene: the destination scene id and the callback that
 * IntermediateScene invokes to load that destination directly.
 */
using System;
using Scenes;

namespace Intermediate
{
    public class IntermediateSceneParams : ISceneParams
    {
        public readonly SceneId SceneId;
        public readonly Action LoadSceneWithoutIntermediate;
        
        public IntermediateSceneParams(SceneId sceneId, Action loadSceneWithoutIntermediate)
        {
            SceneId = sceneId;
            LoadSceneWithoutIntermediate = loadSceneWithoutIntermediate;
        }
    }
}
