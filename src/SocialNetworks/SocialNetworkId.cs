/*
 * Network ids with None as 0, so an unset id names no network.
 */
namespace SocialNetworks
{
	public enum SocialNetworkId
	{
		None,
		Fb,
		Vk,
		Ok
	}
}
