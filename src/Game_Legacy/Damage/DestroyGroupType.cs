/*
 * Ten patterns for destroying an item group, such as lines from the center, crosses and super-long
 * combinations; IField.Damage takes one.
 */
namespace Game_Legacy.Damage
{
    public enum DestroyGroupType
    {
        Simple,
        MoveToCenter,
        HorizontalLineFromCenter,
        VerticalLineFromCenter,
        LineTopDown,
        SuperLong,
        TwoSuperLong,
        TransformToCrossAndSuperLong,
        CrossExplosion,
        LineLeftRight
    }
}
