/*
 * Marker message types published as events, carrying no data.
 */
namespace Digger.Events
{
	public class UserMadeMove
	{
	}

	public class DiggerGameInitialized
	{
    }
    public class GameEnded
    {
    }
}
