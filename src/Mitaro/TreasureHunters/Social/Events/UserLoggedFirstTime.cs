/*
 * An empty marker event; its type alone signals that the user logged in for the first time.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class UserLoggedFirstTime {}
}
