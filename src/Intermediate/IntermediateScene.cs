/*
 * Intermediate scene entry point. Half a second after initialization, it reads the parameters
 * stored for this scene and invokes their callback to load the target scene directly.
 */
using System.Collections;
using Utils.Extensions.Coroutines;
using UnityEngine;
using Zenject;

namespace Intermediate
{
    public class IntermediateScene : IInitializable
    {
        public void Initialize()
        {
            CoInitialize().Execute(ExecutingSpace.Local);
        }

        private static IEnumerator CoInitialize()
        {
            yield return new WaitForSeconds(0.5f);
            var sceneParams = Scenes.ScenesManager.GetSceneParams<IntermediateSceneParams>(Scenes.SceneId.Intermediate);
            sceneParams.LoadSceneWithoutIntermediate();
        }
    }
}
