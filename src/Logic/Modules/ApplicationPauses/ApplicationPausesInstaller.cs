/*
 * Declares the three pause signals and, as soon as the container is built, creates a single
 * ApplicationPauses listener on its own game object that survives scene loads.
 */
using Modules.ApplicationPauses.Signals;
using UnityEngine;
using Zenject;

namespace Modules.ApplicationPauses
{
    /// <summary>
    /// Declares the pause signals and puts the pause listener on an object that outlives scene loads.
    /// </summary>
    public class ApplicationPausesInstaller : Installer<ApplicationPausesInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<ModelHasBeenUpdatedBeforePause>();
            Container.DeclareSignal<ModelHasBeenUpdatedAfterPause>();
            Container.DeclareSignal<ApplicationHasBeenUnpaused>();

            // NonLazy builds the listener when the container starts, so nothing has to ask for it.
            Container.Bind<ApplicationPauses>().FromMethod(context => CreateApplicationPauses()).AsSingle().NonLazy();
        }

        private ApplicationPauses CreateApplicationPauses()
        {
            var gameObject = new GameObject("ApplicationPauses");
            Object.DontDestroyOnLoad(gameObject);
            var applicationPauses = gameObject.AddComponent<ApplicationPauses>();
            // AddComponent runs no injection, so this fills the listener's signal fields before
            // any pause message arrives.
            Container.Inject(applicationPauses);
            return applicationPauses;
        }
    }
}
