/*
 * Lists the two friend lists: invitable friends and friends already in the app.
 */
namespace Windows.Friends
{
    public enum FriendsType
    {
        Invitable,
        App
    }
}
