/*
 * An empty marker event; its type alone signals that social logout started.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class SocialLogoutStarted {}
}
