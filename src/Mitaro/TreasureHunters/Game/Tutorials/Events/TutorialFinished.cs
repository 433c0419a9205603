/*
 * Empty marker event that Tutorial publishes once its steps run out.
 */
namespace Mitaro.TreasureHunters.Game.Tutorials.Events
{
    public class TutorialFinished
    {
    }
}
