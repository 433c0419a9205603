/*
 * Carries the social network the confirm window offers to log in to.
 */
using Social;

namespace Windows.ConfirmSocial
{
	public class ConfirmSocialWindowParams : BaseWindowParams
	{
		public SocialNetworkType SocialType; 

		public ConfirmSocialWindowParams(SocialNetworkType socialType)
		{
			SocialType = socialType;
		}
	}
}
