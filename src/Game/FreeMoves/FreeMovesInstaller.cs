/*
 * Binds one FreeMovesController instance to all its interfaces, so Zenject also calls its
 * Initialize.
 */
using Zenject;

namespace Game.FreeMoves
{
    public class FreeMovesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<FreeMovesController>();
        }
    }
}
