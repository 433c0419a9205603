/*
 * Holds scene references for the game screen (background cell rows, exit and settings buttons),
 * plus handlers that publish the matching click events.
 */
using UnityEngine;

public class GameView : MonoBehaviour
{
    public BackgroundCellLine[] BackgroundLines;
    public GameObject ExitButton;
    public GameObject SettingsButton;

    private void ExitButtonClick()
    {
        EventPublisher.Publish(new Events.GameEvents.ExitButtonClickEvent());
    }

    private void SettingsButtonClick()
    {
        EventPublisher.Publish(new Events.GameEvents.SettingsButtonClickEvent());
    }

    [System.Serializable]
    public class BackgroundCellLine
    {
        public GameObject[] Cells;
    }
}
