/*
 * Signals that the auth form opened for a social network type; SendAnalytics forwards that type.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class UserOpenedAuthForm
	{
		public UserOpenedAuthForm(SocialNetworkType socialType)
		{
			SocialType = socialType;
		}

		public SocialNetworkType SocialType { get; private set; }
	}
}
