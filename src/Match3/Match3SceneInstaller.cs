/*
 * Builds the match-3 scene's Zenject container. It binds the scene entry point and the background
 * instantiator, then runs a fixed list of sub-installers, one per gameplay feature: field,
 * matches, moves, scores, animation, tutorials, bonuses and so on. Two installers depend on
 * configuration. One runs only on Android, and the other only when the development panel is
 * enabled. The last-order scene module installer is the final call.
 */
using Configs;
using Match3.Advising;
using Match3.ColorsRandomization;
using Match3.ControlsLocking;
using Match3.Development;
using Match3.Finalizing;
using Match3.FieldGeneration;
using Match3.Fields;
using Match3.FallCalculating;
using Match3.Flares;
using Match3.Gravities;
using Match3.ItemsGenerating;
using Match3.ItemsMixing;
using Match3.Matches;
using Match3.Mechanics;
using Match3.ItemsMoving;
using Match3.MovesFinding;
using Match3.Items;
using Match3.Bonuses;
using Match3.Damage;
using Match3.DailyMovesRewarding;
using Match3.GameLoops;
using Match3.GooglePlayGames.Achievements;
using Match3.Moves;
using Match3.MovesPurchasingRewarding;
using Match3.NewSeasonWindowObservation;
using Match3.Random;
using Match3.Scores;
using Match3.Tasks;
using Match3.Tutorials;
using Scenes.Match3.Match3Animation;
using Scenes.Modules.LastOrderModules;
using Scenes.Modules.TopPanels.CoinsPanels;
using Scenes.Modules.TopPanels.LivesPanels;
using Zenject;
using Match3.MainControls;

namespace Match3
{
    public class Match3SceneInstaller: MonoInstaller
    {
        public override void InstallBindings()
        {
            // BindInterfacesTo exposes Match3Scene only through its interfaces, so Zenject calls
            // it as an IInitializable. NonLazy creates it when the container starts, even though
            // nothing injects it.
            Container.BindInterfacesTo<Match3Scene>().AsSingle().NonLazy();
            // Bound the same way, so the instantiator is created at container startup without any
            // consumer asking for it.
            Container.BindInterfacesTo<BackgroundInstantiator>().AsSingle().NonLazy();

            // Each Installer<T>.Install call adds that feature's bindings to this same container.
            // This lets the services of different features inject one another.
            Installer<ControlsLockingInstaller>.Install(Container);
            Installer<FieldInstaller>.Install(Container);
            Installer<ColorsRandomizatorInstaller>.Install(Container);
            Installer<FieldGeneratorInstaller>.Install(Container);
            Installer<Match3RandomInstaller>.Install(Container);
            Installer<ItemsInstaller>.Install(Container);
            Installer<MainControlsInstaller>.Install(Container);
            Installer<ItemsMovingInstaller>.Install(Container);
            Installer<MatchesInstaller>.Install(Container);
            Installer<GameLoopInstaller>.Install(Container);
            Installer<DamageInstaller>.Install(Container);
            Installer<FallCalculatorInstaller>.Install(Container);
            Installer<ItemsGeneratorInstaller>.Install(Container);
            Installer<MovesFindingInstaller>.Install(Container);
            Installer<TasksInstaller>.Install(Container);
            Installer<ScoreInstaller>.Install(Container);
            Installer<MovesInstaller>.Install(Container);
            Installer<Match3AnimationInstaller>.Install(Container);
            Installer<MechanicsInstaller>.Install(Container);
            Installer<ItemsMixerInstaller>.Install(Container);
            Installer<FinalizingInstaller>.Install(Container);
            Installer<NewSeasonWindowObserverInstaller>.Install(Container);
            Installer<BonusesInstaller>.Install(Container);
            Installer<CoinsPanelInstaller>.Install(Container);
            Installer<LivesPanelInstaller>.Install(Container);
            Installer<MovesPurchasingRewarderInstaller>.Install(Container);
            Installer<TutorialsInstaller>.Install(Container);
            Installer<DailyMovesRewarderInstaller>.Install(Container);
            Installer<FlaresStarterInstaller>.Install(Container);
            Installer<AdviserInstaller>.Install(Container);
            Installer<GravityInstaller>.Install(Container);

            // On any other platform the achievements installer is skipped, so the services it
            // binds are absent there.
            if (Config.Platform == Platform.Android)
            {
                Installer<Match3GpgAchievementsInstaller>.Install(Container);
            }

            // Development tools are bound only when this config flag is set. Builds without the
            // flag get none of those bindings.
            if (Config.IsDevelopmentPanelEnabled)
            {
                Installer<DevelopmentInstaller>.Install(Container);
            }

            Installer<SceneModuleWithLastOrderInstaller>.Install(Container);
        }
    }
}
