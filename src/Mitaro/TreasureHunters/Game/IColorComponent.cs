/*
 * Item colour plus flags for forming a combination and being destroyed in one; same members as
 * IColorable without IItemProperty.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IColorComponent
    {
        ItemColor Color { get; }
        bool CanMakeCombination { get; }
        bool CanBeDestroyedInCombination { get; }

        void SetColor(ItemColor color);
    }
}
