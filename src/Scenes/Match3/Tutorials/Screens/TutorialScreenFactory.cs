/*
 * Builds a TutorialScreen from its prefab resource through the container, which fills the screen's
 * injected fields; any factory params passed in are ignored.
 */
using Match3.Fields;
using Match3.Tutorials;
using Utils.Factories;
using Zenject;

namespace Scenes.Match3.Tutorials.Screens
{
    
    public class TutorialScreenFactory : Factory<TutorialScreen, IFactoryParams>
    {
        public TutorialScreenFactory(DiContainer container) : base(container)
        {
        }

        public override TutorialScreen Create(IFactoryParams factoryParams = null)
        {
            return _container.InstantiatePrefabResourceForComponent<TutorialScreen>("Scenes/Match3/Tutorials/TutorialScreen");
        }
    }
}
