/*
 * Target component with a settable IsBlocked flag and an Initialize step.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface ITargetComponent
    {
        bool IsBlocked { get; set; }
        void Initialize();
    }
}
