/*
 * Builds the project-wide Zenject bindings. Every shared module installer is added to the project
 * container in the fixed order written. After that come modules chosen by Config.Platform and by
 * the development and FPS flags. The last-order module installer runs after all of them. Adding a
 * module means adding its Install call here, inside the matching condition if it is platform- or
 * flag-specific.
 */
using SelmeTo;
using Advertisement;
using Analytics;
using AndroidNativeButtons;
using AssemblyTypesAnalyzing;
using Configs;
using DailyRewards;
using Development;
using DevelopersGifts;
using FpsCounting;
using FrameRateUnlocking;
using Models;
using ModelConverting;
using Purchasing;
using Logic.Modules.StandaloneDummies;
using Mail;
using Modules.ApplicationPauses;
using Localizations;
using GooglePlayGames;
using SocialNetworks;
using Match3Starting;
using Scenes;
using Devices;
using Match3.SeasonsLoading;
using Modules.Lives;
using Music;
using Facebook;
using Internets;
using Appmetrica;
using Portals;
using PostMessages;
using Rewards;
using SleepTimeoutDisabling;
using Sounds;
using UnusualOffers;
using SocialNetworksInstaller = SocialNetworks.SocialNetworksInstaller;
using UnusualOffersInstaller = UnusualOffers.UnusualOffersInstaller;
using LocalNotifications;
using VersionChecking;
using Windows;
using LastOrderModules;
using Zenject;

public class ProjectInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // Models and model conversion are installed before every other module.
        ModelInstaller.Install(Container);
        ModelConverterInstaller.Install(Container);
        AssemblyTypesAnalyzerInstaller.Install(Container);
        FrameRateUnlockerInstaller.Install(Container);
        SleepTimeoutDisablerInstaller.Install(Container);
        ScenesInstaller.Install(Container);
        WindowsInstaller.Install(Container);
        SoundsInstaller.Install(Container);
        MusicInstaller.Install(Container);        
        DeviceInstaller.Install(Container);
        AnalyticsInstaller.Install(Container);
        LocalizationInstaller.Install(Container);
        SocialNetworksInstaller.Install(Container);
        SelmeToServerInstaller.Install(Container);
        MailMessagesInstaller.Install(Container);
        SeasonsLoaderInstaller.Install(Container);
        Match3StarterInstaller.Install(Container);
        PurchaserInstaller.Install(Container);
        RewardsInstaller.Install(Container);
        LivesInstaller.Install(Container);
        ApplicationPausesInstaller.Install(Container);
        InternetInstaller.Install(Container);
        PostMessagesInstaller.Install(Container);
        DailyRewardsInstaller.Install(Container);
        UnusualOffersInstaller.Install(Container);
        AppmetricaInstaller.Install(Container);
        LocalNotificationsInstaller.Install(Container);
        DevelopersGiftsInstaller.Install(Container);
        FbInstaller.Install(Container);
        PortalInstaller.Install(Container);
        AdvertisementInstaller.Install(Container);

        // The Gpg and native-buttons installers are added only when the platform is Android.
        if (Config.Platform == Platform.Android)
        {
            GpgInstaller.Install(Container);
            AndroidNativeButtonsInstaller.Install(Container);
        }

        // Version checking is installed on Android and Ios and on no other platform.
        if (Config.Platform == Platform.Android || Config.Platform == Platform.Ios)
        {
            VersionCheckerInstaller.Install(Container);
        }

        // Standalone dummies are installed only for Gameroom.
        if(Config.Platform == Platform.Gameroom)
        {
            StandaloneDummiesInstaller.Install(Container);
        }

        // The development panel and the FPS counter depend only on Config flags, not on platform,
        // so either can be present on any platform.
        if (Config.IsDevelopmentPanelEnabled)
        {
            DevelopmentInstaller.Install(Container);
        }

        if (Config.IsFpsCounterEnabled)
        {
            FpsCountingInstaller.Install(Container);
        }

        // This call follows every conditional block, so it runs last whatever platform or flags
        // are set.
        ProjectModuleWithLastOrderInstaller.Install(Container);
    }
}
