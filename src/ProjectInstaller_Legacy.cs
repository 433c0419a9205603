/*
 * Project-wide Zenject installer: InstallBindings runs each feature installer against the same
 * Container in the listed order. It then binds LastOrderProjectModule and declares the
 * AllProjectModulesInitialized signal that module fires. Because the module gets initializable
 * execution order 999999, well above the default of zero, its Initialize comes after
 * initializables bound without an explicit order. Subscribers to the signal therefore see those
 * modules already initialized.
 */
using Zenject;
using Legacy.Common.PostInitialize;

public class ProjectInstaller_Legacy : MonoInstaller
{
    public override void InstallBindings()
    {
        Installer<Models.ModelInstaller>.Install(Container);
        Installer<ModelConverting.ModelConverterInstaller>.Install(Container);
        Installer<GlobalInstaller>.Install(Container);
        Installer<Analytics_Legacy.Main.AnalyticsInstaller>.Install(Container);
        Installer<FBAnalytics.FBAnalyticsInstaller>.Install(Container);
        Installer<Appmetrica.AppmetricaInstaller>.Install(Container);
        Installer<EntryPointInstaller>.Install(Container);
        Installer<Ads_Legacy.AdsInstaller>.Install(Container);
        Installer<Windows_Legacy.WindowsInstaller>.Install(Container);
        Installer<TemporalOffers.TemporalOffersInstaller>.Install(Container);
        Installer<RegularOffers.RegularOffersInstaller>.Install(Container);
        Installer<Sounds.SoundsInstaller>.Install(Container);
        Installer<Music.MusicInstaller>.Install(Container);
        Installer<Social_Legacy.SocialInstaller>.Install(Container);
        Installer<Social_Legacy.Integration.IntegrationInstaller>.Install(Container);
        Installer<Scenes_Legacy.ScenesInstaller>.Install(Container);
        Installer<Rewards_Legacy.RewardsInstaller>.Install(Container);
        Installer<PopupWindows.PopupWindowsInstaller>.Install(Container);
        Installer<PlayerInfoInstaller>.Install(Container);
        Installer<Payment.PaymentInstaller>.Install(Container);
        Installer<Pause.PauseInstaller>.Install(Container);
        Installer<Metaworld.MetaworldShopInstaller>.Install(Container);
        Installer<Metaworld.MetaworldInstaller>.Install(Container);
        Installer<Devices.DeviceInstaller>.Install(Container);
        Installer<Lives.LivesInstaller>.Install(Container);
        Installer<Crystals.CrystalsInstaller>.Install(Container);
        Installer<Currency.CoinsInstaller>.Install(Container);
        Installer<Bonuses.BonusesInstaller>.Install(Container);
        Installer<Languages.LanguageInstaller>.Install(Container);
        Installer<History.HistoryInstaller>.Install(Container);
        Installer<GPG.GPGInstaller>.Install(Container);
        Installer<Leaderboards.LeaderboardsInstaller>.Install(Container);
        Installer<MitaroGift.MitaroGiftInstaller>.Install(Container);
        Installer<Digger.DiggerProgressInstaller>.Install(Container);
        Installer<DailyBonus.DailyBonusInstaller>.Install(Container);
        Installer<CrossPromo.CrossPromoInstaller>.Install(Container);
        Installer<BottomPanel.BottomPanelInstaller>.Install(Container);
        Installer<Avatar.AvatarInstaller>.Install(Container);
        Installer<ApplicationUpdate.ApplicationUpdateInstaller>.Install(Container);
        Installer<App.ApplicationInstaller>.Install(Container);
        Installer<Windows_Legacy.LevelWin.LevelWinWindowDataInstaller>.Install(Container);
        Installer<Windows_Legacy.ScratchLottery.ScratchLotteryInstaller>.Install(Container);
        Installer<GameStart.GameStartInstaller>.Install(Container);
        
        // Binding through its interfaces exposes IInitializable, which is what makes Zenject call
        // Initialize on it; AsSingle keeps a single instance.
        Container.BindInterfacesTo<LastOrderProjectModule>().AsSingle();
        // Zenject runs initializables in ascending order, so only one given an order above 999999
        // would run later than this.
        Container.BindInitializableExecutionOrder<LastOrderProjectModule>(999999);
        // Declaring the signal lets the container resolve AllProjectModulesInitialized for
        // LastOrderProjectModule's constructor.
        Container.DeclareSignal<AllProjectModulesInitialized>();
    }
}
