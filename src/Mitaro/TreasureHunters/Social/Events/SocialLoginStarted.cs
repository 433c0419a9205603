/*
 * An empty marker event; its type alone signals that social login started.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class SocialLoginStarted {}
}
