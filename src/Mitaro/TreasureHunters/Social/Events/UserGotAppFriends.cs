/*
 * Signals that app friends were fetched for a social network type; SendAnalytics forwards that
 * type.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class UserGotAppFriends
	{
		public UserGotAppFriends(SocialNetworkType socialType)
		{
			SocialType = socialType;
		}

		public SocialNetworkType SocialType { get; private set; }
	}
}
