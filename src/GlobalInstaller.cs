/*
 * Registers the game-wide services with the Zenject container. Objects already in the scene are
 * located with Finder.Find and bound as single instances, while plain classes are bound as
 * singletons. Several types are bound both through BindAllInterfacesToSingle and by their concrete
 * type: NotificationSender, RequestController and OfferWallController. This lets them be injected
 * either by interface or by class.
 */
using Game;
using Game.MovesPurchasing;
using UnityEngine;
using Zenject;

public class GlobalInstaller : MonoInstaller
{
	/// <summary>
	/// Assigned in the inspector and handed to the container as-is further down, so it must be set
	/// on the installer's object.
	/// </summary>
	[SerializeField]
	private ServerConfig _serverConfig;

	public override void InstallBindings()
	{
		Container.BindAllInterfacesToSingle<EventSubscriptions>();
		Container.BindAllInterfacesToSingle<EventPublisher>();
		Container.Bind<AsyncProcessor>().ToSingleInstance(Finder.Find<AsyncProcessor>());
		Container.Bind<DeviceIdBridge>().ToSingleInstance(Finder.Find<DeviceIdBridge>());
		Container.BindAllInterfacesToSingle<NotificationSender>();
		Container.Bind<NotificationSender>().ToSingle();
		Container.Bind<NotificationSenderView>().ToSingleInstance(Finder.Find<NotificationSenderView>());
		Container.Bind<LocalNotificationManager>().ToSingle();
		Container.Bind<ServerController>().ToSingle();
		Container.Bind<ServerView>().ToSingleInstance(Finder.Find<ServerView>());
		Container.Bind<ServerConfig>().ToSingleInstance(_serverConfig);
		Container.BindAllInterfacesToSingle<RequestController>();
		Container.Bind<RequestController>().ToSingle();
		Container.Bind<RequestView>().ToSingleInstance(Finder.Find<RequestView>());
		Container.Bind<ServerConnector>().ToSingle();
		Container.BindAllInterfacesToSingle<ViralController>();
		Container.BindAllInterfacesToSingle<LevelLoadingController>();
		Container.BindAllInterfacesToSingle<RemoteLevelLoadingController>();
		Container.BindAllInterfacesToSingle<UserDataHolder>();
		Container.BindAllInterfacesToSingle<TaskGraphicsController>();
		Container.Bind<TaskGraphicsView>().ToSingleInstance(Finder.Find<TaskGraphicsView>());
		Container.BindAllInterfacesToSingle<MovesPurchasesController>();
		// Transient, so each injection point receives its own Timer rather than sharing one.
		Container.Bind<Timer>().ToTransient();
		Container.BindAllInterfacesToSingle<Lives.LivesController>();
		Container.Bind<PlayerPrefsDataHolder<Lives.LivesData>>().ToSingle();
		Container.Bind<Lives.LivesConverterForAnalytics>().ToSingle();
		Container.BindAllInterfacesToSingle<Ads.UnityAdsController>();
		Container.Bind<Ads.UnityAdsAnalyticsController>().ToSingle();
		Container.BindAllInterfacesToSingle<OfferWallController>();
		Container.Bind<OfferWallController>().ToSingle();
		Container.Bind<OfferWallLoadingView>().ToSingleInstance(Finder.Find<OfferWallLoadingView>());
		Container.Bind<Digger.DiggerProgressController>().ToSingle();
	}
}
