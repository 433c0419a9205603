/*
 * IItemProperty form of the hint start and stop pair, matching IHintComponent.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IHintable : IItemProperty
    {
        void StartHint();
        void StopHint();
    }
}
