/*
 * Instantiates the BonusNode prefab resource through the container, so its injected fields are
 * filled. Any parameters are ignored.
 */
using JetBrains.Annotations;
using Utils;
using Utils.Factories;
using Zenject;

namespace Match3.Bonuses.Panels.Nodes
{
    [UsedImplicitly]
    public class BonusesNodesFactory : Factory<BonusNode, IFactoryParams>
    {
        public BonusesNodesFactory(DiContainer container) : base(container)
        {
        }

        public override BonusNode Create(IFactoryParams factoryParams = null)
        {
            return _container.InstantiatePrefabResourceForComponent<BonusNode>("Scenes/Match3/Bonuses/Panels/Nodes/BonusNode");
        }
    }
}
