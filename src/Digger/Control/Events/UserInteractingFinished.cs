/*
 * Empty event class that ClicksHandler publishes after each handled interaction finishes.
 */
namespace Digger.Control.Events
{
	public class UserInteractingFinished
	{
	}
}
