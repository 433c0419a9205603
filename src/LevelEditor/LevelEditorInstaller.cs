/*
 * Configures the level editor scene's Zenject container. It binds the scene initializer,
 * LevelManager, history-related observers, panels, drawers and calculators, and declares every
 * signal they exchange. Components assigned in the inspector are bound as single instances of
 * themselves. Plain classes are bound to their interfaces, so the container calls their Initialize
 * and Dispose. Classes that others also inject by type get a second self binding, which shares the
 * same instance under AsSingle.
 */
using UnityEngine;
using LevelEditor.Drawing;
using LevelEditor.FieldArea;
using LevelEditor.Messages;
using LevelEditor.Signals;
using LevelEditor.Tools.Signals;
using LevelEditor.UIElements;
using Legacy.Common.PostInitialize;
using Zenject;
using LevelEditor.Tools;

namespace LevelEditor
{
    public class LevelEditorInstaller : BaseSceneInstaller
    {
        [SerializeField] private FieldSettingsPanel _fieldSettings;
        [SerializeField] private StarsPanel _starsPanel;
        [SerializeField] private TasksPanel _tasksPanel;
        [SerializeField] private TilesDropChancesPanel _tilesDropChancesPanel;
        [SerializeField] private ToolsPanel _toolsPanel;
        [SerializeField] private Bags _bags;
        [SerializeField] private Drops _drops;
        [SerializeField] private TabJumper _tabJumper;
        [SerializeField] private Camera _fieldCamera;
        [SerializeField] private Message _message;

        public override void InstallBindings()
        {
            // The base scene bindings are installed before the editor's own.
            base.InstallBindings();

            Container
                .BindInterfacesTo<LevelEditorSceneInitializer>()
                .AsSingle();

            // The -999 order makes LevelManager's Initialize and Dispose run ahead of services
            // left at the default order. Its constructor also assigns the static signal used by
            // the Level setter.
            Container.BindExecutionOrder<LevelManager>(-999);
            Container
                .BindInterfacesTo<LevelManager>()
                .AsSingle();
            Container
                .Bind<LevelManager>()
                .ToSelf()
                .AsSingle();

            // Declaring a signal makes the container create one shared instance. That instance is
            // injected into both the classes that fire it and the classes that subscribe to it.
            Container.DeclareSignal<LevelChangedSignal>();
            Container.DeclareSignal<UserChangedFieldSignal>();
            Container.DeclareSignal<TasksChangedSignal>();
            Container.DeclareSignal<HistoryStepRequiredSignal>();
            Container.DeclareSignal<InputFieldFocusedSignal>();
            Container.DeclareSignal<InputFieldUnfocusedSignal>();
            Container.DeclareSignal<CellClickedSignal>();

            // The inspector-assigned panel instances are bound directly, so injecting the type
            // yields that scene object.
            Container
                .Bind<FieldSettingsPanel>()
                .ToSelf()
                .FromInstance(_fieldSettings)
                .AsSingle();
            Container
                .Bind<StarsPanel>()
                .ToSelf()
                .FromInstance(_starsPanel)
                .AsSingle();
            Container
                .Bind<TasksPanel>()
                .ToSelf()
                .FromInstance(_tasksPanel)
                .AsSingle();
            Container
                .Bind<TilesDropChancesPanel>()
                .ToSelf()
                .FromInstance(_tilesDropChancesPanel)
                .AsSingle();
            Container
                .Bind<ToolsPanel>()
                .ToSelf()
                .FromInstance(_toolsPanel)
                .AsSingle();
            // Uses the same pair of bindings as LevelManager: interfaces for lifecycle calls and
            // the concrete type for injection.
            Container
                .BindInterfacesTo<DrawersManager>()
                .AsSingle();
            Container
                .Bind<DrawersManager>()
                .ToSelf()
                .AsSingle();

            Container.DeclareSignal<ToolClickedSignal>();
            Container.DeclareSignal<SubToolsOpenedSignal>();
            Container.DeclareSignal<DownItemAddedSignal>();
            Container.DeclareSignal<StoneEaterAddedSignal>();
            Container.DeclareSignal<StoneEaterRemovedSignal>();
            Container.DeclareSignal<DownItemRemovedSignal>();
            Container.DeclareSignal<FieldUpdatedSignal>();

            Container
                .Bind<Bags>()
                .ToSelf()
                .FromInstance(_bags)
                .AsSingle();

            Container.DeclareSignal<MouseUpSignal>();

            Container.DeclareSignal<DropLeftClickedSignal>();
            Container.DeclareSignal<DropRightClickedSignal>();

            Container
                .Bind<Drops>()
                .ToSelf()
                .FromInstance(_drops)
                .AsSingle();

            Container
                .Bind<TabJumper>()
                .ToSelf()
                .FromInstance(_tabJumper)
                .AsSingle();

            Container.DeclareSignal<DownItemDropAddedSignal>();
            Container.DeclareSignal<DownItemDropRemovedSignal>();

            // The camera is bound under the "Field" id, so consumers must request Camera with that
            // id to receive it.
            Container
                .Bind<Camera>()
                .WithId("Field")
                .ToSelf()
                .FromInstance(_fieldCamera)
                .AsSingle();

            Container.DeclareSignal<SelectedToolChangedSignal>();
            Container.DeclareSignal<ParamEditorSelectedSignal>();
            Container.DeclareSignal<ParamEditorDeselectedSignal>();

            // Bound only to its interfaces, so the container drives its subscribe and unsubscribe,
            // but nothing can inject it by type. The signal it uses is declared just below, which
            // is fine because bindings resolve after install.
            Container
                .BindInterfacesTo<GeneratorsObserver>()
                .AsSingle();
            Container.DeclareSignal<GeneratorRemovedSignal>();

            // MessagesManager is bound to IInitializable, so the container constructs it. That
            // construction stores the Message in the static field that its static Show methods
            // rely on.
            Container
                .BindInterfacesTo<MessagesManager>()
                .AsSingle();

            Container
                .Bind<Message>()
                .ToSelf()
                .FromInstance(_message)
                .AsSingle();

            // These calculators and observers are reached only through their interfaces, so the
            // container creates them and calls their lifecycle methods.
            Container
                .BindInterfacesTo<TasksCalculator>()
                .AsSingle();

            Container
                .BindInterfacesTo<FirstStarCalculator>()
                .AsSingle();

            Container
                .BindInterfacesTo<TasksObserver>()
                .AsSingle();

            Container
                .BindInterfacesTo<EditorVersionChecker>()
                .AsSingle();
        }
    }
}
