/*
 * Flare effect component with a separate Initialize step.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IFlareComponent
    {
        void Flare();
        void Initialize();
    }
}
