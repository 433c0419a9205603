/*
 * Registers one VersionChecker instance under its interfaces, so Zenject calls Initialize and
 * Dispose, and declares the signal it fires.
 */
using VersionChecking.Signals;
using Zenject;

namespace VersionChecking
{
    public class VersionCheckerInstaller : Installer<VersionCheckerInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<VersionChecker>().AsSingle();

            Container.DeclareSignal<VersionHasBeenChecked>();
        }
    }
}
