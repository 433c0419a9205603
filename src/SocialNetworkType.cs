/// <summary>
/// None is 0, so an unset network type means no network.
/// </summary>
public enum SocialNetworkType
{
	None,
	Facebook,
	VK,
	OK
}
