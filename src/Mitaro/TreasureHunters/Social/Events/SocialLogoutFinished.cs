/*
 * An empty marker event; its type alone signals that social logout finished.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class SocialLogoutFinished {}
}
