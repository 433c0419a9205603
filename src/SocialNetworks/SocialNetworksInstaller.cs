/*
 * Wires the social network module into Zenject. It binds the adapter factory and single shared
 * services for login, requests, invites and wall posts, one keyed adapter per network, the button
 * listener and the avatar loader. It also declares every signal these services use.
 * UserAvatarHasBeenLoaded, declared here, is the link between UsersAvatarsLoader and each
 * UserAvatar.
 */
using SocialNetworks.Adapters;
using SocialNetworks.Buttons;
using SocialNetworks.Modules.InvitesSender;
using SocialNetworks.Modules.InvitesSender.Signals;
using SocialNetworks.Modules.RequestSender;
using SocialNetworks.Modules.RequestSender.Signals;
using SocialNetworks.Modules.WallPoster;
using SocialNetworks.Modules.WallPoster.Signals;
using SocialNetworks.Signals;
using Zenject;

namespace SocialNetworks
{
	public class SocialNetworksInstaller : Installer<SocialNetworksInstaller>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<SocialNetworksAdaptersFactory>().AsSingle();

			Container.BindInterfacesTo<SocialLoginer>().AsSingle();
			Container.BindInterfacesTo<SocialRequestsSender>().AsSingle();
			Container.BindInterfacesTo<SocialInvitesSender>().AsSingle();
			Container.BindInterfacesTo<SocialWallPoster>().AsSingle();

			Container.DeclareSignal<SocialInviteHasBeenFinished>();
			Container.DeclareSignal<SocialRequestHasBeenFinished>();
			Container.DeclareSignal<SocialWallPostingHasBeenFinished>();

			Container.BindInterfacesTo<SocialAdapterSelector>().AsSingle();

			// Each adapter is keyed by its SocialNetworkId and bound AsTransient, so every resolve
			// with an id builds a fresh adapter instance rather than sharing one.
			Container.Bind<SocialNetworkAdapter>().WithId(SocialNetworkId.Vk).To<VkAdapter>().AsTransient();
			Container.Bind<SocialNetworkAdapter>().WithId(SocialNetworkId.Fb).To<FbAdapter>().AsTransient();
			Container.Bind<SocialNetworkAdapter>().WithId(SocialNetworkId.Ok).To<OkAdapter>().AsTransient();

			// NonLazy makes the container build the listener at startup even if nothing injects
			// it, so its bindings to button clicks exist from the start.
			Container.BindInterfacesTo<SocialButtonsListener>().AsSingle().NonLazy();

			// One loader instance is shared by every UserAvatar; NonLazy creates it when the
			// container starts.
			Container.Bind<UsersAvatarsLoader>().ToSelf().AsSingle().NonLazy();

			Container.DeclareSignal<LogoutProcessHasBeenStarted>();
			Container.DeclareSignal<LogoutProcessHasBeenFinished>();
			Container.DeclareSignal<LoginProcessHasBeenStarted>();
			Container.DeclareSignal<LoginProcessHasBeenFinished>();
			Container.DeclareSignal<AppFriendsHasBeenReceived>();
			Container.DeclareSignal<SocialNetworkLoginButtonHasBeenClicked>();
			Container.DeclareSignal<UserAvatarHasBeenLoaded>();
		}
	}
}
