/*
 * Three social request kinds: Login, WallPost and InviteToApp, numbered from 0.
 */
namespace SocialNetworks.Adapters.SocialUtils
{
	public enum SocialNetworkRequest
	{
			Login,
			WallPost,
			InviteToApp
	}
}
