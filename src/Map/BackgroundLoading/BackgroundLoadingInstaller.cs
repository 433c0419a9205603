/*
 * Binds BackgroundLoader and its BackgroundLoaderModel as single instances, so every injection
 * point shares one loader.
 */
using UnityEngine;
using Zenject;

namespace Map.BackgroundLoading
{
    public class BackgroundLoadingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<BackgroundLoader>().ToSingle();
            Container.Bind<BackgroundLoaderModel>().ToSingle();
        }
    }
}
