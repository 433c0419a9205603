/*
 * Patterns in which the field appears: Vertical, Horizontal, Random or Diagonal.
 */
namespace Game.FieldAnimations
{
    public enum FieldAppearanceType
    {
        Vertical,
        Horizontal,
        Random,
        Diagonal
    }
}
