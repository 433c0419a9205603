/*
 * Where a social login started, with Auto as 0 and the default.
 */
namespace SocialNetworks
{
	public enum SocialLoginOrigin
	{
		Auto,
		Request,
		Invite,
		WallPost,
		LivesWindow,
		MovesRequest,
		Menu,
		Mail,
		Sync,
		SocialButton,
		LevelStartOrWin
	}
}
