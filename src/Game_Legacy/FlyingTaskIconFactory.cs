/*
 * Builds flying task icons from prefabs loaded by resource path under Game/Tasks, choosing the
 * prefab by icon type; creating them through the Zenject instantiator lets the prefab's injected
 * fields be filled.
 */
using Game_Legacy.Tasks;
using Zenject;

namespace Game_Legacy
{
    public class FlyingTaskIconFactory
    {
        private readonly IInstantiator _instantiator;

        public FlyingTaskIconFactory(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }

        public FlyingTaskIcon GetInstance(FlyingTaskIconType itemType)
        {
            var instance = _instantiator.InstantiatePrefabResource($"Game/Tasks/{Prefab(itemType)}");
            return instance.GetComponent<FlyingTaskIcon>();
        }
        
        /// <summary>
        /// Treasure has its own prefab; Totem and every other type share the default one.
        /// </summary>
        private string Prefab(FlyingTaskIconType itemType)
        {
            switch (itemType)
            {
                case FlyingTaskIconType.Totem:
                    return "FlyingTaskIcon";
                case FlyingTaskIconType.Treasure:
                    return "FlyingTaskIconTreasure";
                default:
                    return "FlyingTaskIcon";
            }
        }
    }
}
