/*
 * Two interfaces with the same color members: IColorComponent stands alone, while IColorable
 * extends IItemProperty so an item exposes color as a property. Both report the ItemColor and
 * whether the item can form a combination, be destroyed in one, or move into its center, and both
 * let the color be set.
 */
using Scenes.Match3.Items;

namespace Game_Legacy
{
    public interface IColorComponent
    {
        ItemColor Color { get; }
        bool CanMakeCombination { get; }
        bool CanBeDestroyedInCombination { get; }
        bool CanMoveInCenterOfCombination { get; }

        void SetColor(ItemColor color);
    }

    public interface IColorable : IItemProperty
    {
        bool CanMakeCombination { get; }
        bool CanBeDestroyedInCombination { get; }
        bool CanMoveInCenterOfCombination { get; }

        ItemColor Color { get; }
        void SetColor(ItemColor color);
    }
}
