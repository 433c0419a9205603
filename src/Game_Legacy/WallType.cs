/*
 * Four wall sides; Bottom is the zero default.
 */
namespace Game_Legacy
{
    public enum WallType
    {
        Bottom,
        Top,
        Right,
        Left
    }
}
