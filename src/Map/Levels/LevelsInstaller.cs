/*
 * Binds LevelsController as a single instance under all its interfaces and exposes the scene's
 * LevelsView instance for injection.
 */
using UnityEngine;
using Zenject;

namespace Map.Levels
{
    public class LevelsInstaller : MonoInstaller
    {
        [SerializeField] private LevelsView _view;
        
        public LevelsInstaller()
        {
        }

        public override void InstallBindings()
        {
            this.Container.BindAllInterfacesToSingle<LevelsController>();
            this.Container.Bind<LevelsView>().ToSingleInstance(_view);
        }
    }
}
