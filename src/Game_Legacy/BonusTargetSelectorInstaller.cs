/*
 * Binds the BacklightPool found by Finder as a singleton, and BonusTargetSelector as one shared
 * instance behind its interfaces.
 */
using Zenject;

namespace Game_Legacy
{
    public class BonusTargetSelectorInstaller : Installer<BonusTargetSelectorInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<BacklightPool>().ToSelf().FromInstance(Finder.Find<BacklightPool>()).AsSingle();
            Container.BindInterfacesTo<BonusTargetSelector>().AsSingle();
        }
    }
}
