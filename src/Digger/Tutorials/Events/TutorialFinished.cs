/*
 * Empty message that Tutorial publishes when no step matches the next step number.
 */
namespace Digger.Tutorials.Events
{
    public class TutorialFinished
    {
    }
}
