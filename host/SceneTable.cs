// The scene table: what the game's scene files would hold. For each scene (named like Scenes.SceneId), the
// installers its scene object carries and the scene objects its installers look up (Finder.Find<T>()); the
// project-wide installers and objects belong to the first scene and are kept across loads. Types are named as
// strings, so a class that is not built yet is reported at start instead of breaking the host's build.
// ../shared/versions.md, "Installers per scene", is the source of these lists.
using System.Collections.Generic;
using System.Linq;

namespace Host
{
    /// <summary>
    /// Holds one scene's installer and object classes as full type names, which GameHost.Resolve
    /// looks up in the game's assembly and then in Unity's; a name neither assembly has is logged
    /// as an error and skipped, so the rest of the scene still builds.
    /// </summary>
    public class SceneSpec
    {
        /// <summary>
        /// MonoInstaller classes, each created inactive with its unset ScriptableObject inspector
        /// fields loaded from Resources by class name. For the project spec, the object of the
        /// first installer that resolves becomes the parent of every project object, so putting a
        /// different installer first changes which object holds them.
        /// </summary>
        public string[] Installers;
        /// <summary>
        /// Classes created active, each from the Resources prefab "SceneObjects/&lt;full name&gt;"
        /// when there is one and as a blank placeholder otherwise. In a scene load they are created
        /// before the installers, and the objects and installer objects together become the scene
        /// container's roots.
        /// </summary>
        public string[] Objects;

        /// <summary>
        /// Keeps the arrays as given; MetaworldScene builds fresh arrays for each spec, so the two
        /// Metaworld entries share no array.
        /// </summary>
        public SceneSpec(string[] installers, string[] objects)
        {
            Installers = installers;
            Objects = objects;
        }
    }

    /// <summary>
    /// BuildScene looks up each loaded scene's name in Scenes; a name missing there is logged as an
    /// error, and nothing is built for that load.
    /// </summary>
    public static class SceneTable
    {
        /// <summary>
        /// GameHost.Start builds this spec once into the project container, and every scene
        /// container is run with that container as its parent, so these installers' bindings reach
        /// every scene.
        /// </summary>
        public static readonly SceneSpec Project = new SceneSpec(
            new[]
            {
                "GlobalInstaller", "PlayerInfoInstaller", "App.ApplicationInstaller", "AppRate.AppRateInstaller",
                "ApplicationUpdate.ApplicationUpdateInstaller", "Appmetrica.AppmetricaInstaller", "Appsflyer.AppsFlyerInstaller",
                "Analytics.Main.AnalyticsInstaller", "FBAnalytics.FBAnalyticsInstaller", "Avatar.AvatarInstaller",
                "Bonuses.BonusesInstaller", "Coins.CoinsInstaller", "Crystals.CrystalsInstaller", "DailyBonus.DailyBonusInstaller",
                "CrossPromo.CrossPromoInstaller", "History.HistoryInstaller", "Payment.PaymentInstaller",
                "PopupWindows.PopupWindowsInstaller", "RegularOffers.RegularOffersInstaller",
                "RegularOffers.AceInTheHole.AceInTheHoleOfferInstaller", "RegularOffers.Adventure.AdventureOfferInstaller",
                "RegularOffers.Fairytale.FairytaleOfferInstaller", "RegularOffers.Novice.NoviceOfferInstaller",
                "Rewards.RewardsInstaller", "Scenes.ScenesInstaller", "Social.SocialInstaller", "Sound.SoundInstaller",
                "TemporalOffers.TemporalOffersInstaller", "Windows.WindowsInstaller", "Windows.LevelWin.LevelWinWindowDataInstaller",
                "Windows.NewSeason.NewSeasonWindowDataInstaller", "Windows.ScratchLottery.ScratchLotteryInstaller",
                "Mitaro.TreasureHunters.DeviceInstaller", "GameStart.GameStartInstaller", "GPG.GPGInstaller", "Music.MusicInstaller",
                "Pause.PauseInstaller", "Metaworld.MetaworldInstaller", "Metaworld.MetaworldShopInstaller"
            },
            new[]
            {
                "AsyncProcessor", "DeviceIdBridge", "NotificationSenderView", "ServerView", "RequestView", "Game.TaskGraphicsView",
                "Scenes.ScenesView", "PaymentView", "OfferWallLoadingView", "tk2dCamera"
            });

        /// <summary>
        /// Each load of a scene creates its listed classes anew, so a class listed for two scenes,
        /// such as UnityEngine.Camera for Menu and Map or the coins and lives panel installers for
        /// Map and Game, gets its own instance in each. A name listed twice in one list would be
        /// created twice.
        /// </summary>
        public static readonly Dictionary<string, SceneSpec> Scenes = new Dictionary<string, SceneSpec>
        {
            { "Preloader", new SceneSpec(new[] { "AppStart.AppStartInstaller" }, new[] { "AppStart.AppStartView" }) },
            {
                "Menu", new SceneSpec(
                    new[] { "Menu.MenuInstaller", "DevTools.Menu.DevToolsInstaller" },
                    new[] { "Menu.MenuView", "UnityEngine.Camera", "SceneControlsPanel.SceneControlsPanelController", "DevTools.Menu.DevToolsInstantiator" })
            },
            {
                "Map", new SceneSpec(
                    new[]
                    {
                        "MapInstaller", "Map.ArrowInstaller", "Map.BackgroundLoading.BackgroundLoadingInstaller", "Map.Clouds.CloudsInstaller",
                        "Map.Levels.LevelsInstaller", "Map.MapMoving.MapMovingInstaller", "Map.Metaworld.MetaworldTutorialInstaller",
                        "Map.PopupWindows.PopupWindowsInstaller", "Map.Sync.SyncInstaller", "BottomPanel.BottomPanelInstaller",
                        "TopPanels.Coins.CoinsPanelInstaller", "TopPanels.Lives.LivesPanelInstaller"
                    },
                    new[]
                    {
                        "Map.MapView", "BottomPanel.BottomPanelController", "UnityEngine.Camera", "Map.Metaworld.MetaworldButton",
                        "SceneControlsPanel.SceneControlsPanelController", "Map.SeasonsListButton"
                    })
            },
            {
                "Game", new SceneSpec(
                    new[]
                    {
                        "GameInstaller", "Game.BonusTargetSelectorInstaller", "Game.Damage.DamageInstaller",
                        "Game.FieldAnimations.FieldAnimationsInstaller", "Game.FreeMoves.FreeMovesInstaller", "Game.RandomInstaller",
                        "Game.Replay.ReplayInstaller", "Game.Score.ScoreInstaller", "DevTools.Game.DevToolsInstaller",
                        "TopPanels.Coins.CoinsPanelInstaller", "TopPanels.Lives.LivesPanelInstaller"
                    },
                    new[]
                    {
                        "SceneControlsPanel.SceneControlsPanelController", "DevTools.Game.DevToolsInstantiator", "Game.Score.ScoreDigitsAnimator",
                        "Game.Background"
                    })
            },
            { "Metaworld", MetaworldScene() },
            { "MetaworldV2", MetaworldScene("TopPanels.Crystals.CrystalsPanelController") },
            {
                "Digger", new SceneSpec(
                    new[]
                    {
                        "Digger.GameInstaller", "Digger.Control.ControlInstaller", "Digger.Fall.FallInstaller",
                        "Digger.Generation.GenerationInstaller", "Digger.Moves.MovesInstaller", "Digger.PathFinding.PathFindingInstaller",
                        "Digger.Score.ScoreInstaller", "Digger.Tutorials.TutorialsInstaller", "DevTools.Digger.DevToolsInstaller"
                    },
                    new[] { "SceneControlsPanel.SceneControlsPanelController", "DevTools.Digger.DevToolsInstantiator" })
            }
        };

        // The crystals panel is in the MetaworldV2 scene only: crystals come from its levels and its win (the win
        // window shows its crystals group for V2 only).
        private static SceneSpec MetaworldScene(params string[] own)
        {
            // Puts the scene's own classes after the shared ones: Metaworld gets the eight shared
            // objects, and MetaworldV2 gets nine, with the crystals panel controller last.
            return new SceneSpec(
                new[] { "Metaworld.MetaworldMapInstaller", "Metaworld.MetaworldArrowInstaller", "Metaworld.Levels.MetaworldLevelsInstaller" },
                new[]
                {
                    "Map.MapMoving.MapMover", "Map.Arrow", "Map.Levels.LevelsView", "Metaworld.MetaworldShopButton", "Metaworld.ExitMetaworldButton",
                    "Metaworld.LeaderboardsButton", "SceneControlsPanel.SceneControlsPanelController", "Metaworld.MetaworldExpirationTimer"
                }.Concat(own).ToArray());
        }
    }
}
