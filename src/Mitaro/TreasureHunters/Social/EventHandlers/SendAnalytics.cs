/*
 * Turns five social events into analytics calls. Each Handle overload takes one event type and
 * passes its single payload value to the matching send method on the injected controller. Nothing
 * is kept between calls.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.Social.EventHandlers
{
	public class SendAnalytics : IEventHandler<UserOpenedAuthForm>, IEventHandler<UserGotAppFriends>, IEventHandler<UserGotAllFriends>, IEventHandler<AuthFailed>, IEventHandler<UserGotUserData>
	{
		/// <summary>
		/// Set once by the constructor and never replaced; every handler sends through it.
		/// </summary>
		private readonly IMainAnalyticsController _mainAnalyticsController;

		public SendAnalytics(IMainAnalyticsController mainAnalyticsController)
		{
			_mainAnalyticsController = mainAnalyticsController;
		}

		public void Handle(UserGotUserData eventMessage)
		{
			_mainAnalyticsController.SendGetUserDataEvent(eventMessage.SocialType);
		}

		public void Handle(AuthFailed eventMessage)
		{
			// Unlike the other four handlers, this one forwards the failure text, because
			// AuthFailed carries no social network type.
			_mainAnalyticsController.SendAuthFailEvent(eventMessage.Text);
		}

		public void Handle(UserGotAllFriends eventMessage)
		{
			_mainAnalyticsController.SendGetAllFriendsEvent(eventMessage.SocialType);
		}

		public void Handle(UserGotAppFriends eventMessage)
		{
			_mainAnalyticsController.SendGetFriendsInAppEvent(eventMessage.SocialType);
		}

		public void Handle(UserOpenedAuthForm eventMessage)
		{
			_mainAnalyticsController.SendAuthOpenFormEvent(eventMessage.SocialType);
		}
	}
}
