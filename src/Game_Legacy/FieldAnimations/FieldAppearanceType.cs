/*
 * Four orders in which the field appears: vertical, horizontal, random, diagonal.
 */
namespace Game_Legacy.FieldAnimations
{
    public enum FieldAppearanceType
    {
        Vertical,
        Horizontal,
        Random,
        Diagonal
    }
}
