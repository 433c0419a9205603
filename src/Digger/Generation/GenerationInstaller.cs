/*
 * Binds the generation services. The view generator and the model generator are shared singletons,
 * also bound under their interfaces. The object model factory is a singleton, and the generator
 * view is the scene instance assigned in the inspector.
 */
using UnityEngine;
using Zenject;

namespace Digger.Generation
{
	public class GenerationInstaller : MonoInstaller
    {
        [SerializeField] private GroundGeneratorView _view;

        public override void InstallBindings()
        {
            Container.Bind<GroundViewGenerator>().ToSingle();
            Container.BindAllInterfacesToSingle<GroundViewGenerator>();
            Container.Bind<GroundGeneratorView>().ToInstance(_view);
            Container.Bind<GroundModelGenerator>().ToSingle();
            Container.BindAllInterfacesToSingle<GroundModelGenerator>();
            Container.Bind<ObjectModelFactory>().ToSingle();
        }
    }
}
