/*
 * Empty marker event that TutorialNextButton publishes and FinishTutorialStep handles.
 */
namespace Mitaro.TreasureHunters.Game.Tutorials.Events
{
    public class UserClickedTutorialNextButton
    {
    }
}
