/*
 * Data-free event message that runs the GenerateRandomSuperTiles handler while it is subscribed.
 */
namespace Game.Field.Events
{
    public class GenerateRandomSuperTilesRequested
    {

    }
}
