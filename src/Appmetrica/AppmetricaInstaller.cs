/*
 * Binds the AppMetrica controller and the logs manager through their interfaces, so Zenject runs
 * their lifecycle methods. The view is supplied from the serialized prefab.
 */
using Zenject;
using UnityEngine;

namespace Appmetrica
{
    public class AppmetricaInstaller : MonoInstaller
    {
        [SerializeField]
        private AppmetricaView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<AppmetricaController>();
            Container.Bind<AppmetricaView>().ToSinglePrefab(_view.gameObject);
            Container.BindAllInterfacesToSingle<AppmetricaLogsManager>();
        }
    }
}
