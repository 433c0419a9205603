/*
 * Empty event that TutorialNextButton publishes and FinishTutorialStep handles.
 */
namespace Game.Tutorials.Events
{
    public class UserClickedTutorialNextButton
    {
    }
}
