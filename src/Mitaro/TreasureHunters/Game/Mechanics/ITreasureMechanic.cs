/*
 * Treasure mechanic with a single InitializeTreasures entry point.
 */
namespace Game.Mechanics
{
    public interface ITreasureMechanic
    {
        void InitializeTreasures();
    }
}
