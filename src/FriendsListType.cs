// The game's own code, written from its callers (FriendsList.Init and its friend loading).

/// <summary>
/// Which friends a FriendsList shows: those who play the game, or those who can be invited.
/// </summary>
public enum FriendsListType
{
    AppFriends,
    InvitableFriends
}
