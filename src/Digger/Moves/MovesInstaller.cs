/*
 * Binds MovesController as one shared instance, also under its interfaces so the container calls
 * Initialize and Dispose, and binds the scene's MovesView.
 */
using UnityEngine;
using Zenject;

namespace Digger.Moves
{
    public class MovesInstaller : MonoInstaller
    {
        [SerializeField] private MovesView _view;
        
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<MovesController>();
            Container.Bind<MovesController>().ToSingle();
            Container.Bind<MovesView>().ToSingleInstance(_view);
        }
    }
}
