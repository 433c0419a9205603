/*
 * Picks the request window type: Lives (0) or Moves (1).
 */
namespace Windows_Legacy.Request
{
    public enum RequestWindowType
    {
        Lives,
        Moves
    }
}
