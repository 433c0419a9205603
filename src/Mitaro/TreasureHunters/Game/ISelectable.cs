/*
 * IItemProperty form of the selection toggle.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface ISelectable : IItemProperty
    {
        void Select(bool value);
    }
}
