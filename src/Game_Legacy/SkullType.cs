/*
 * Three skull colors; Purple is the zero default.
 */
namespace Game_Legacy
{
    public enum SkullType
    {
        Purple,
        Yellow,
        Green
    }
}
