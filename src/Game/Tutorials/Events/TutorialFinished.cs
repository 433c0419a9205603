/*
 * Empty event that Tutorial.ShowNextStep publishes after its last step.
 */
namespace Game.Tutorials.Events
{
    public class TutorialFinished
    {
    }
}
