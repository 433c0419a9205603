/// <summary>
/// Seven places a login can start, with PlayWithFriends as 0.
/// </summary>
public enum LoginCallReason
{
	PlayWithFriends,
	JoinFriendsFromMap,
	AppTask,
	StartGameButton,
	WinGameButton,
	WinGame,
	LivesWindow
}
