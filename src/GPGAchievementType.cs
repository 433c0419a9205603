/// <summary>
/// Thirty-three achievement identifiers valued 0 to 32; the numbers inside the names are not the
/// enum values, which are only positions, so inserting a member shifts every later value.
/// </summary>
public enum GPGAchievementType
{
	RedTiles500,
	BlueTiles1000,
	GreenTiles2500,
	OrangeTiles4000,
	PurpleTiles6000,
	WhiteTiles8000,
	SuperLong777,
	Owls500,
	Cats200,
	Complete1Season,
	Complete3Seasons,
	Complete20Seasons,
	WinStreak5,
	WinStreak15,
	WinStreak25,
	Send10Invites,
	Send100InvitesOrWallPosts,
	Friends1,
	Friends10,
	Friends25,
	Get1Mail,
	Get50Mails,
	Get150Mails,
	Spend1000Coins,
	Spend5000Coins,
	Spend25000Coins,
	Collect2000Coins,
	Collect10000Coins,
	Collect25000Coins,
	AdVideo2,
	AdVideo100,
	DailyStreak7,
	DailyStreak30
}
