/*
 * Pairs the login response with the resulting social profile once login finishes; both values are
 * fixed at construction.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class SocialLoginFinished
	{
		public SocialLoginFinished(LoginResponse loginResponse, SocialProfile profile)
		{
			LoginResponse = loginResponse;
			Profile = profile;
		}

		public LoginResponse LoginResponse { get; private set; }
		public SocialProfile Profile { get; private set; }
	}
}
