/*
 * Binds the comic scene into its Zenject container: the ComixScene entry point under its
 * interfaces, and a ComixPlayer created eagerly from a prefab resource under the tagged
 * ComixPlayerParent object. It also binds the background instantiator.
 */
using Utils;
using Utils.Extensions;
using UnityEngine;
using Zenject;

namespace Comix
{
    public class ComixSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<ComixScene>().AsSingle().NonLazy();
            Container
                .Bind<ComixPlayer>()
                .ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Comix/ComixPlayer")
                .UnderTransform(Utils.TaggedObjects.GetObjectWithId("ComixPlayerParent").transform, true)
                .AsSingle()
                .NonLazy();
            Container.BindInterfacesTo<ComixSceneInstantiator>().AsSingle();
        }
    }
}
