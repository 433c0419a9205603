/*
 * Starts and stops a hint; IHintable exposes the same pair as an IItemProperty.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IHintComponent
    {
        void StartHint();
        void StopHint();
    }
}
