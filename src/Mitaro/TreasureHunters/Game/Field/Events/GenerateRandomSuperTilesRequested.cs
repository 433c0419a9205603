/*
 * Empty event whose publication triggers the GenerateRandomSuperTiles handler while it is
 * subscribed.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class GenerateRandomSuperTilesRequested 
    {
        public GenerateRandomSuperTilesRequested() { }
    }
}
