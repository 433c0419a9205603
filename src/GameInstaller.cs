/*
 * Registers the game scene's services with the Zenject container: scene objects assigned in the
 * inspector are bound as single instances, plain controllers as singletons under their interfaces
 * and, where others take them by class, under the class too. The level type from the scene
 * parameters decides which bonus controller, bonus panel, bonus view and last-target controller
 * are bound, and for regular levels the system language picks between two bonus setups.
 * BindMechanics registers every board mechanic under the shared IMechanic contract, and
 * BindSignals registers the item and field signals with their triggers.
 */
using Windows;
using UnityEngine;
using Scenes;
using Zenject;
using Game;
using Game.Flares;

/// <summary>
/// Инсталлер для сборки в рамках игровой сцены. В нем происходит регистрация синглтонов, создание моделей, контроллеров и других игровых объектов
/// </summary>
public class GameInstaller : MonoInstaller
{
    /// <summary>
    /// Scene references set in the inspector; each is bound below as a ready instance rather than
    /// created by the container.
    /// </summary>
    [SerializeField] Game.Field.FieldView _fieldView;
    [SerializeField] Game.Generation.FieldGeneratorView _fieldGeneratorView;
    [SerializeField] FlareView _flareView;
    [SerializeField] Game.Game.GameView _gameView;
    [SerializeField] ItemsPoolView _itemsPoolView;
    [SerializeField] ExplosionsPoolView _explosionsPoolView;
    [SerializeField] SuperLongFireballPool _superLongFireballPool;
    [SerializeField] LineExplosionPool _lineExplosionPool;
    [SerializeField] SquareExplosionPool _squareExplosionPool;
    [SerializeField] Game.Mechanics.MechanicsView _mechanicsView;
    [SerializeField] Game.Task.TaskView _taskView;
    [SerializeField] TaskPanel _taskPanel;
    [SerializeField] TaskItemPool _taskItemPool;
    [SerializeField] Game.Moves.MovesView _movesView;
    [SerializeField] Game.Bonuses.GameBonusesView _bonusesView;
    /// <summary>
    /// Used instead of _bonusesView on metaworld levels.
    /// </summary>
    [SerializeField] Game.Bonuses.GameBonusesView _bonusesViewMetaworld;
    [SerializeField] Game.Mixing.MixFieldView _mixFieldView;
    [SerializeField] Game.Hint.HintView _hintView;
    [SerializeField] ScoreDigitsPool _scoreDigitsPool;
    [SerializeField] Game.MovesToScore.MovesToScoreView _movesToScoreView;
    [SerializeField] Game.Tutorials.TutorialsView _tutorialsView;
    [SerializeField] Game.Mechanics.OwlMechanicView _owlMechanicView;
    [SerializeField] Game.Mechanics.DownItemMechanicView _downItemMechanicView;
    [SerializeField] Game.Mechanics.SandMechanicView _sandMechanicView;
    [SerializeField] Game.FieldAnimations.FieldAnimationsView _fieldAnimationsView;
    [SerializeField] Game.Moves.MovesAnimator _movesAnimator;
    [SerializeField] Game.AdditionalMoves.AdditionalMovesAnimationsView _additionalMovesAnimationsView;
    [SerializeField] Game.LastTarget.LastTargetView _lastTargetView;
    /// <summary>
    /// Exactly one of these three panels is bound as IBonusPanel, depending on the level type and
    /// the system language.
    /// </summary>
    [SerializeField] SingleBonusPanel _russianBonusPanel;
    [SerializeField] MetaworldBonusPanel _metaworldBonusPanel;
    [SerializeField] PackageBonusPanel _europeBonusPanel;

    /// <summary>
    /// Погнали! Все, что лежит в InstallBindings будет создано при старте игрового сэмпла
    /// </summary>
    public override void InstallBindings()
    {
        // Replaces any existing IInstantiator binding with this container, so objects created
        // through it are injected from this scene's bindings.
        Container.Rebind<IInstantiator>().ToSingleInstance(Container);

        // нужно, чтобы не было циклических зависимостей при инициализации
        Container.BindAllInterfacesToSingle<EventSubscriptions>();

        Container.BindAllInterfacesToSingle<EventPublisher>();

        //Field
        Container.BindAllInterfacesToSingle<Game.Field.FieldController>();
        // The class binding serves consumers that take FieldController directly, alongside those
        // that use its interfaces.
        Container.Bind<Game.Field.FieldController>().ToSingle();
        Container.Bind<Game.Field.FieldView>().ToSingleInstance(_fieldView);

        //FieldGenerator
        Container.BindAllInterfacesToSingle<Game.Generation.FieldGenerator>();
        Container.Bind<Game.Generation.FieldGenerator>().ToSingle();
        Container.Bind<Game.Generation.FieldGeneratorView>().ToSingleInstance(_fieldGeneratorView);

        //MovingController
        Container.BindAllInterfacesToSingle<Game.Moving.MovingController>();

        //Model
        ExecutionOrderInstaller.BindPriority<Game.Field.FieldModel>(Container, -100);
        // The priority of -100 set above, against 10 for MechanicsController, orders the field
        // model ahead of the mechanics controller in the container's execution order.
        Container.BindAllInterfacesToSingle<Game.Field.FieldModel>();

        //Flares
        Container.BindAllInterfacesToSingle<FlareController>();
        Container.Bind<FlareView>().ToSingleInstance(_flareView);

        //GameController
        Container.Bind<Game.Game.GameController>().ToSingle();
        // GameController is bound by class as well because InputController takes it that way.
        Container.BindAllInterfacesToSingle<Game.Game.GameController>();
        Container.Bind<Game.Game.GameView>().ToSingleInstance(_gameView);

        //ItemsPool
        Container.BindAllInterfacesToSingle<ItemsPool>();
        Container.Bind<ItemsPoolView>().ToSingleInstance(_itemsPoolView);

        //CombinationsController
        Container.BindAllInterfacesToSingle<Game.Combinations.CombinationsController>();

        //ExplosionsPool
        Container.BindAllInterfacesToSingle<ExplosionsPool>();
        Container.Bind<ExplosionsPoolView>().ToSingleInstance(_explosionsPoolView);
        Container.Bind<SuperLongFireballPool>().ToSingleInstance(_superLongFireballPool);
        Container.Bind<LineExplosionPool>().ToSingleInstance(_lineExplosionPool);
        Container.Bind<SquareExplosionPool>().ToSingleInstance(_squareExplosionPool);
        Container.Bind<ItemsPriority>().ToSingle();

        //MechanicsController
        ExecutionOrderInstaller.BindPriority<Game.Mechanics.MechanicsController>(Container, 10);
        // Comes after the field model in execution order because of its priority of 10; the
        // mechanics it works with are registered by BindMechanics right after.
        Container.BindAllInterfacesToSingle<Game.Mechanics.MechanicsController>();
        Container.Bind<Game.Mechanics.MechanicsView>().ToSingleInstance(_mechanicsView);

        BindMechanics();

        //TaskController
        Container.BindAllInterfacesToSingle<Game.Task.TaskController>();
        Container.Bind<Game.Task.TaskView>().ToSingleInstance(_taskView);
        // The concrete TaskModel binding applies only to injection into TaskController; other
        // classes reach the model through the ITaskModel binding.
        Container.Bind<Game.Task.TaskModel>().ToSingle().WhenInjectedInto<Game.Task.TaskController>();
        Container.Bind<Game.Task.ITaskModel>().ToSingle<Game.Task.TaskModel>();
        Container.BindSignal<Game.Task.Signals.AnimatedTaskItemStartedSignal>();
        // Signal and Trigger are bound as a pair: consumers inject the signal to listen and the
        // Trigger to fire it.
        Container.BindTrigger<Game.Task.Signals.AnimatedTaskItemStartedSignal.Trigger>();
        Container.Bind<TaskPanel>().ToSingleInstance(_taskPanel);
        Container.Bind<TaskItemPool>().ToSingleInstance(_taskItemPool);

        //MovesController
        Container.BindAllInterfacesToSingle<Game.Moves.MovesController>();
        Container.Bind<Game.Moves.MovesView>().ToSingleInstance(_movesView);

        //PositionHelper
        Container.Bind<PositionHelper>().ToSingle();

        //MixFieldController
        Container.BindAllInterfacesToSingle<Game.Mixing.MixFieldController>();
        Container.Bind<Game.Mixing.MixFieldView>().ToSingleInstance(_mixFieldView);

        //MovesFinder
        Container.BindAllInterfacesToSingle<MovesFinder>();

        //HintController
        Container.Bind<Game.Hint.HintController>().ToSingle();
        // HintController is bound by class for the hint event handlers, which take it that way,
        // and under its interfaces so the container calls its Initialize and Dispose.
        Container.BindAllInterfacesToSingle<Game.Hint.HintController>();
        Container.Bind<Game.Hint.HintView>().ToSingleInstance(_hintView);

        //ScorePool
        Container.Bind<ScoreDigitsPool>().ToSingleInstance(_scoreDigitsPool);

        //MovesToScore
        Container.BindAllInterfacesToSingle<Game.MovesToScore.MovesToScoreController>();
        Container.Bind<Game.MovesToScore.MovesToScoreView>().ToSingleInstance(_movesToScoreView);

        //Tutorials
        Container.BindAllInterfacesToSingle<Game.Tutorials.TutorialsController>();
        Container.Bind<Game.Tutorials.TutorialsView>().ToSingleInstance(_tutorialsView);

        Container.Bind<Game.Mechanics.OwlMechanicView>().ToSingleInstance(_owlMechanicView);
        Container.Bind<Game.Mechanics.DownItemMechanicView>().ToSingleInstance(_downItemMechanicView);
        // The owl, down-item and sand mechanic views are scene objects bound as instances here,
        // outside BindMechanics.
        Container.Bind<Game.Mechanics.SandMechanicView>().ToSingleInstance(_sandMechanicView);

        //Input
        Container.Bind<InputController>().ToSingle();

        //Animations
        Container.Bind<Game.Moves.MovesAnimator>().ToSingleInstance(_movesAnimator);

        //ItemsGenerator
        Container.BindAllInterfacesToSingle<ItemsGenerator>();

        //AdditionalMovesAnimations
        Container.BindAllInterfacesToSingle<Game.AdditionalMoves.AdditionalMovesAnimationsController>();
        Container.Bind<Game.AdditionalMoves.AdditionalMovesAnimationsView>().ToSingleInstance(_additionalMovesAnimationsView);

        // Resolved while bindings are still being installed, so SceneParamsHolder has to be bound
        // before this installer runs; a metaworld level type switches the bonus and last-target
        // setup below.
        bool isMetaworld = Container.Resolve<SceneParamsHolder>().GetParams<GameParams>(SceneId.Game).LevelType.IsAnyMetaworld();

        //BonusPanels & BonusItems
        if (!isMetaworld)
        {
            // Languages listed in LANGUAGES_FOR_RUSSIAN_PANEL get the single-bonus controller and
            // panel; any other system language gets the package setup.
            if (Constants.LANGUAGES_FOR_RUSSIAN_PANEL.Contains(Application.systemLanguage))
            {
                Container.BindAllInterfacesToSingle<Game.Bonuses.SingleGameBonusesController>();
                Container.Bind<IBonusPanel>().ToSingleInstance(_russianBonusPanel);
            }
            else
            {
                Container.BindAllInterfacesToSingle<Game.Bonuses.PackageGameBonusesController>();
                Container.Bind<IBonusPanel>().ToSingleInstance(_europeBonusPanel);
            }

            // Regular levels share one bonus view whichever language branch ran.
            Container.Bind<Game.Bonuses.GameBonusesView>().ToSingleInstance(_bonusesView);

            //LastTarget
            Container.BindAllInterfacesToSingle<Game.LastTarget.LastTargetController>();
            // LastTargetController is registered under all its interfaces here, while the
            // metaworld branch registers only ILastTargetController with a different class.
            Container.Bind<Game.LastTarget.LastTargetView>().ToSingleInstance(_lastTargetView);
        }
        else
        {
            Container.BindAllInterfacesToSingle<Game.Bonuses.MetaworldGameBonusesController>();
            // Metaworld levels use their own bonus controller, panel and view regardless of system
            // language.
            Container.Bind<IBonusPanel>().ToSingleInstance(_metaworldBonusPanel);

            Container.Bind<Game.Bonuses.GameBonusesView>().ToSingleInstance(_bonusesViewMetaworld);

            //LastTarget
            Container.Bind<Game.LastTarget.ILastTargetController>().ToSingle<Game.LastTarget.MetaworldLastTargetController>();
        }

        //SpheresController
        Container.Bind<SpheresController>().ToSingle();
        Container.BindAllInterfacesToSingle<SpheresController>();

        // Transient: every injection gets a new ChampionChecker instead of a shared one.
        Container.Bind<ChampionChecker>().ToTransient();

        Container.BindAllInterfacesToSingle<SuperItemsSoundPlayer>();

        Container.BindAllInterfacesToSingle<AchievementsTranslator>();

        Container.BindAllInterfacesToSingle<AnalyticsGameDataFiller>();

        BindSignals();
    }

    /// <summary>
    /// Each mechanic is added under the shared IMechanic contract, so a consumer can receive all of
    /// them as one list; mechanics that others need individually are also bound under their own
    /// interface.
    /// </summary>
    private void BindMechanics()
    {
        //Mechanics
        //Cat
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.CatMechanic>();
        // CatMechanic is bound under both IMechanic and ICatMechanic; with ToSingle both resolve
        // to one instance.
        Container.Bind<Game.Mechanics.ICatMechanic>().ToSingle<Game.Mechanics.CatMechanic>();
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.GoldCatMechanic>();

        //Owl
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.OwlMechanic>();
        // Several kinds, such as owl, bug and parrot, register a generation mechanic next to the
        // main one, each as a separate IMechanic.
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.OwlGenerationMechanic>();

        //DownItem
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.DownItemMechanic>();

        //Bug
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.BugMechanic>();
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.BugGenerationMechanic>();

        //Cat Generation
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.CatGenerationMechanic>();

        //Bomb
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.BombMechanic>();

        //Spirit
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.SpiritMechanic>();

        //Sand
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.SandMechanic>();

        //Parrot
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.ParrotMechanic>();
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.ParrotGenerationMechanic>();

        //Dragon
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.DragonMechanic>();
        Container.Bind<Game.Mechanics.IDragonMechanic>().ToSingle<Game.Mechanics.DragonMechanic>();

        //Owl Generation
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.OwlNewGenerationMechanic>();
        Container.Bind<OwlNewGeneratorBase>().ToSingle();

        //Stone Eater
        Container.Bind<StoneEaterController>().ToSinglePrefabResource("Items/StoneEaterControllerPrefab");
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.StoneEaterMechanic>();
        Container.Bind<Game.Mechanics.IStoneEaterMechanic>().ToSingle<Game.Mechanics.StoneEaterMechanic>();

        Container.BindSignal<Game.Mechanics.Signals.DragonPartDestroyedSignal>();
        Container.BindTrigger<Game.Mechanics.Signals.DragonPartDestroyedSignal.Trigger>();

        Container.BindSignal<Game.Mechanics.Signals.SpiritCollectedTileSignal>();
        Container.BindTrigger<Game.Mechanics.Signals.SpiritCollectedTileSignal.Trigger>();

        //TreasureChest
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.TreasureMechanic>();
        Container.Bind<Game.Mechanics.ITreasureMechanic>().ToSingle<Game.Mechanics.TreasureMechanic>();


        //Wall
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.WallMechanic>();

        //Spinner
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.SpinnerMechanic>();

        //OwlNewSplit
        Container.Bind<Game.Mechanics.IMechanic>().ToSingle<Game.Mechanics.OwlNewSplitGenerationMechanic>();
    }

    /// <summary>
    /// Binds four signals, each with its Trigger: item click and enter events and the field's
    /// task-check and field-changed notifications.
    /// </summary>
    private void BindSignals()
    {
        //Items
        //ItemClicked
        Container.BindSignal<Game.Signals.TargetableItemClicked>();
        Container.BindTrigger<Game.Signals.TargetableItemClicked.Trigger>();

        //ItemTapped
        Container.BindSignal<Game.Signals.TargetableItemEntered>();
        Container.BindTrigger<Game.Signals.TargetableItemEntered.Trigger>();

        //Task
        Container.BindSignal<Game.Field.Signals.CheckTaskSignal>();
        // BaseItem receives this trigger through injection.
        Container.BindTrigger<Game.Field.Signals.CheckTaskSignal.Trigger>();

        Container.BindSignal<Game.Field.Signals.FieldChangedSignal>();
        Container.BindTrigger<Game.Field.Signals.FieldChangedSignal.Trigger>();
    }
}
