// The rewrite's member of the wall-post pictures (no file of the project held it), written from its caller: the
// match win window asks for a network's level-complete picture by the rewrite's SocialNetworkId; it is the picture
// the primary gives the same network. The primary's members stay as they are.
public partial class PostWallPictures
{
	public static string GetLevelCompleteCommonPicture(SocialNetworks.SocialNetworkId id)
	{
		switch (id)
		{
			case SocialNetworks.SocialNetworkId.Fb:
				return GetLevelCompleteCommonPicture(Social.SocialNetworkType.Facebook);
			case SocialNetworks.SocialNetworkId.Vk:
				return GetLevelCompleteCommonPicture(Social.SocialNetworkType.VK);
			case SocialNetworks.SocialNetworkId.Ok:
				return GetLevelCompleteCommonPicture(Social.SocialNetworkType.OK);
		}
		return GetLevelCompleteCommonPicture(Social.SocialNetworkType.None);
	}
}
