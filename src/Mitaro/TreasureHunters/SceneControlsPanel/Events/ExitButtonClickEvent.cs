/*
 * Empty message published when the player asks to exit the current scene.
 */
namespace Mitaro.TreasureHunters.SceneControlsPanel.Events
{
    public class ExitButtonClickEvent
    {
    }
}
