/*
 * IItemProperty form of the colour contract, with the same members as IColorComponent.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IColorable : IItemProperty
    {
        bool CanMakeCombination { get; }
        bool CanBeDestroyedInCombination { get; }
        ItemColor Color { get; }
        void SetColor(ItemColor color);
    }
}
