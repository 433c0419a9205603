/*
 * Wires the bonus feature into Zenject. It picks one purchase manager, binds the bonus factory,
 * installs the panel and aiming installers, and declares the signals for selecting, unselecting,
 * starting and using a bonus.
 */
using Match3.Bonuses.Aiming;
using Match3.Bonuses.Panels;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Bonuses.Signals;
using Zenject;

namespace Match3.Bonuses
{
    public class BonusesInstaller : Installer<BonusesInstaller>
    {
        public override void InstallBindings()
        {
            // The choice is read once, at install time, so the portal-level and language rules in
            // BonusesConstants fix the manager for the life of this container.
            if (BonusesConstants.IsSinglePurchaseBonusesManager)
            {
                Container.BindInterfacesAndSelfTo<SinglePurchaseBonusesManager>().AsSingle();
            }
            else
            {
                Container.BindInterfacesAndSelfTo<PackPurchaseBonusesManager>().AsSingle();
            }

            Container.BindInterfacesAndSelfTo<BonusesFactory>().AsSingle();
            BonusesPanelsInstaller.Install(Container);
            AimerInstaller.Install(Container);
            Container.DeclareSignal<BonusNodeHasBeenSelected>();
            Container.DeclareSignal<BonusStartedBeingUsed>();
            Container.DeclareSignal<BonusNodeHasBeenUnselected>();
            Container.DeclareSignal<UseSelectedBonus>();
        }
    }
}
