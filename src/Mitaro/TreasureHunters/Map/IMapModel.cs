/*
 * Read-only view of the map that exposes the current season number.
 */
namespace Mitaro.TreasureHunters.Map {
    public interface IMapModel {
        int CurrentSeason { get; }
    }
}
