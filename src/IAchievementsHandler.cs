/*
 * Hooks for achievement tracking: Item and User methods report single events, some carrying a
 * count, while the Check methods take no arguments.
 */
using Game;
public interface IAchievementsHandler
{
	void ItemDestroyed(BaseItem item);

	void CheckSeasons();

	void UserLaunchedLevel();

	void UserWonLevel();

	void UserSentInvite(int count);

	void UserSentAppRequest(int count);

	void UserSentPostWall();

	void CheckFriends();

	void MailReceived();

	void UserSpentCoins(int count);

	void CheckCoins();

	void VideoWatched();

	void UserLaunchedApp();
}
