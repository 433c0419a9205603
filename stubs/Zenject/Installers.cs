// Stands in for Zenject's installers.
// MonoInstaller: a scene component whose InstallBindings the context runs after injecting it (Container is the
// context's container). Installer<TSelf>: a plain class made by the container (so it is injected) through
// X.Install(container) or container.Install<X>(). AutoBindInstaller binds the components that the scene's
// ZenjectAutoBinding objects name (as themselves, their interfaces, or both).
using System;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        private DiContainer _container = null;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public virtual void InstallBindings()
        {
        }
    }

    public abstract class InstallerBase
    {
        [Inject]
        private DiContainer _container = null;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase
        where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.Install<TDerived>();
        }
    }

    public class AutoBindInstaller : Installer<AutoBindInstaller>
    {
        public override void InstallBindings()
        {
            foreach (ZenjectAutoBinding autoBinding in UnityEngine.Object.FindObjectsOfType<ZenjectAutoBinding>())
            {
                Component component = autoBinding.Component;
                if (component == null)
                {
                    continue;
                }
                if (autoBinding.BindType != ZenjectAutoBinding.BindTypes.ToInterfaces)
                {
                    Container.Bind(component.GetType()).FromInstance(component);
                }
                if (autoBinding.BindType != ZenjectAutoBinding.BindTypes.ToInstance)
                {
                    foreach (Type contract in component.GetType().GetInterfaces())
                    {
                        Container.Bind(contract).FromInstance(component);
                    }
                }
            }
        }
    }
}
