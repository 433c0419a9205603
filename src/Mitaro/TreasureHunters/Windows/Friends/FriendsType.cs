/*
 * Friend list kinds: Invitable is 0 and App is 1.
 */
namespace Mitaro.TreasureHunters.Windows.Friends {
	public enum FriendsType {
		Invitable, App
	}
}
