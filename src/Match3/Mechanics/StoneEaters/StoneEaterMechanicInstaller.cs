/*
 * Adds to the base bindings a single StoneEaterMechanic and a single stone eater controller
 * factory, bound to its interfaces and itself.
 */
using Models.Roots.Players.Scenes.Match3;
using UnityEngine;
using Zenject;

namespace Match3.Mechanics.StoneEaters
{
    public class StoneEaterMechanicInstaller : MechanicInstaller<StoneEaterMechanicInstaller, StoneEaterMechanic>
    {
        public override void InstallBindings()
        {
            base.InstallBindings();

            Container.Bind<StoneEaterMechanic>().ToSelf().AsSingle();
            Container.BindInterfacesAndSelfTo<StoneEatersControllersFactory>().AsSingle();
        }
    }
}
