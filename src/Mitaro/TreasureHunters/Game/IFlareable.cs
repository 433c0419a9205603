/*
 * IItemProperty form of the flare effect, with Flare but no Initialize.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IFlareable : IItemProperty
    {
        void Flare();
    }
}
