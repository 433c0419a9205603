/*
 * Separates two kinds of friends: Invitable (0) and App (1).
 */
namespace Windows_Legacy.Friends
{
    public enum FriendsType
    {
        Invitable,
        App
    }
}
