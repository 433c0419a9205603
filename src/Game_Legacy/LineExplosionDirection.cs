/*
 * Line explosion direction; Vertical is the zero default.
 */
namespace Game_Legacy
{
    public enum LineExplosionDirection
    {
        Vertical,
        Horizontal
    }
}
