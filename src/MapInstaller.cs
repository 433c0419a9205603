/*
 * Binds the map scene's core services: event subscription and publishing, the map controller under
 * all its interfaces so that Zenject calls its Initialize and Dispose, the model, and scene
 * objects found by type or assigned in the inspector.
 */
using BottomPanel;
using Map;
using Zenject;

public class MapInstaller : MonoInstaller
{
    [UnityEngine.SerializeField]
    private AceInTheHoleButton _aceInTheHoleButton;
    [UnityEngine.SerializeField]
    private ScratchLotteryButton _scratchLotteryButton;
    [UnityEngine.SerializeField]
    private VelvetSeasonButton _velvetSeasonButton;
    
    public override void InstallBindings()
    {
        // Rebinds IInstantiator to this scene's container, so objects created through it resolve
        // the map bindings.
        Container.Rebind<IInstantiator>().ToSingleInstance(this.Container);
        this.Container.BindAllInterfacesToSingle<EventSubscriptions>();
        this.Container.BindAllInterfacesToSingle<EventPublisher>();
        this.Container.BindAllInterfacesToSingle<MapController>();
        this.Container.Bind<MapView>().ToSingleInstance(Finder.Find<MapView>());
        this.Container.Bind<MapModel>().ToSingle().WhenInjectedInto<MapController>();
        this.Container.Bind<IMapModel>().ToSingle<MapModel>();
        this.Container.Bind<UnityEngine.Camera>().ToSingleInstance(Finder.Find<UnityEngine.Camera>());
        this.Container.Bind<BottomPanelController>().ToInstance(Finder.Find<BottomPanelController>());
        // The three bottom-panel buttons come from inspector fields, so they must be assigned on
        // this installer's object.
        this.Container.Bind<AceInTheHoleButton>().ToSingleInstance(_aceInTheHoleButton);
        this.Container.Bind<ScratchLotteryButton>().ToSingleInstance(_scratchLotteryButton);
        this.Container.Bind<VelvetSeasonButton>().ToSingleInstance(_velvetSeasonButton);
    }
}
