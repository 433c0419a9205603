/*
 * Whether a friend is in the app (0) or not (1).
 */
namespace SocialNetworks
{
	public enum SocialFriendType
	{
		InApp,
		NotInApp
	}
}
