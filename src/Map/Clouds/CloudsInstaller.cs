/*
 * Binds the clouds moving controller as one single instance under all its interfaces and under its
 * own type, and exposes the scene's CloudsScreen instance for injection.
 */
using UnityEngine;
using Zenject;

namespace Map.Clouds
{
    public class CloudsInstaller : MonoInstaller
    {
        [SerializeField] private CloudsScreen _cloudsScreen;

        public CloudsInstaller()
        {
        }

        public override void InstallBindings()
        {
            this.Container.BindAllInterfacesToSingle<CloudsMovingController>();
            this.Container.Bind<CloudsMovingController>().ToSingle();
            this.Container.Bind<CloudsScreen>().ToSingleInstance(_cloudsScreen);
        }
    }
}
