/*
 * Lists request window kinds, lives or moves, with Lives as the default.
 */
namespace Windows.Request
{
    public enum RequestWindowType
    {
        Lives,
        Moves
    }
}
