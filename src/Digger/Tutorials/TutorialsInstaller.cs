/*
 * Zenject bindings for the tutorial. TutorialController is bound as a single instance under its
 * own type and under all its interfaces. This lets Zenject call its Initialize and Dispose.
 */
using Zenject;

namespace Digger.Tutorials
{
    public class TutorialsInstaller  : MonoInstaller
    {
        [UnityEngine.SerializeField]
        private TutorialView _view;

        public override void InstallBindings()
        {
            Container.Bind<TutorialController>().ToSingle();
            Container.BindAllInterfacesToSingle<TutorialController>();
            // Binds the view to the instance assigned in the scene instead of creating a new one.
            Container.Bind<TutorialView>().ToSingleInstance(_view);
        }
    }
}
