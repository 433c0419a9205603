/*
 * Base component whose DI container arrives by field injection, with empty pre-binding and
 * post-binding hooks for subclasses to override.
 */
using UnityEngine;

namespace Zenject
{
    [System.Diagnostics.DebuggerStepThrough]
    public abstract class DecoratorInstaller : MonoBehaviour
    {
        [Inject]
        private DiContainer _container = null;

        /// <summary>
        /// Null until the container has injected this component.
        /// </summary>
        protected DiContainer Container
        {
            get
            {
                return _container;
            }
        }

        public virtual void PreInstallBindings() { }

        public virtual void PostInstallBindings() { }
    }
}
