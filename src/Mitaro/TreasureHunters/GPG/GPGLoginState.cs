/*
 * Stage of a game-services login, passed with the login analytics events: Start, Success or Fail.
 */
namespace GPG
{
    public enum GPGLoginState
    {
        Start,
        Success,
        Fail,
    }
}
