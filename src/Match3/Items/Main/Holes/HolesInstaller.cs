/*
 * Declares the HoleHasBeenCreated signal with Zenject, so holes can have it injected and fire it.
 */
using Match3.Items.Main.Holes.Signals;
using Zenject;

namespace Match3.Items.Main.Holes
{
    public class HolesInstaller : Installer<HolesInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<HoleHasBeenCreated>();
        }
    }
}
