/// <summary>
/// Three request kinds: login (0), wall post and app invite.
/// </summary>
public enum SocialNetworkRequset
{
	Login,
	WallPost,
	InviteToApp
}
