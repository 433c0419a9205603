/*
 * Creates stone eater controllers by instantiating a prefab from Resources at a fixed path through
 * the Zenject container, so the controller receives its injections; the factory parameters are not
 * used.
 */
using Match3.Items.Main.StoneEaters;
using Utils.Factories;
using Zenject;

namespace Match3.Mechanics.StoneEaters
{
    public class StoneEatersControllersFactory : Factory<StoneEaterController, IFactoryParams>
    {
        public StoneEatersControllersFactory(DiContainer container) : base(container)
        {
        }

        public override StoneEaterController Create(IFactoryParams factoryParams = null)
        {
            return _container.InstantiatePrefabResourceForComponent<StoneEaterController>(
                "Scenes/Match3/Items/Components/StoneEaters/StoneEaterController");
        }
    }
}
