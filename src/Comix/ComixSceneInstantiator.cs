/*
 * On initialization, instantiates the comic background prefab from a resource path and places it
 * under the object tagged with the BackgroundParent id.
 */
using Utils.Extensions;
using Zenject;

namespace Comix
{
    public class ComixSceneInstantiator : IInitializable
    {
        private readonly IInstantiator _instantiator;
        
        public ComixSceneInstantiator(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }

        public void Initialize()
        {
            var background = _instantiator.InstantiatePrefabResource($"Scenes/Comix/Background");

            background.UnderTransform(Utils.TaggedObjects.GetObjectWithId("BackgroundParent").transform, true);
        }
    }
}
