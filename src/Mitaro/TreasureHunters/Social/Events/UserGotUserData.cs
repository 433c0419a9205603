/*
 * Signals that user data was fetched for a social network type; SendAnalytics forwards that type.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class UserGotUserData
	{
		public UserGotUserData(SocialNetworkType socialType)
		{
			SocialType = socialType;
		}

		public SocialNetworkType SocialType { get; private set; }
	}
}
