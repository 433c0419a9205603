/*
 * Empty message published when the player asks for the settings window.
 */
namespace Mitaro.TreasureHunters.SceneControlsPanel.Events
{
    public class SettingsButtonClickEvent
    {
    }
}
