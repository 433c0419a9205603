/*
 * Turns the panel's button clicks and the Escape key into published exit and settings events. The
 * two handlers stay subscribed for as long as this object lives: they are added in Awake and
 * removed in OnDestroy.
 */
using Mitaro.TreasureHunters.SceneControlsPanel.Events;
using Mitaro.TreasureHunters.SceneControlsPanel.EventHandlers;
using UnityEngine;

namespace Mitaro.TreasureHunters.SceneControlsPanel
{
    public class SceneControlsPanelController : MonoBehaviour
    {
        private void SettingsButtonOnClick()
        {
            EventPublisher.Publish(new SettingsButtonClickEvent());
        }

        private void ExitButtonOnClick()
        {
            EventPublisher.Publish(new ExitButtonClickEvent());
        }

        private void Awake()
        {
            EventSubscriptions.Add<ExitButtonClickEventHandler>();
            EventSubscriptions.Add<SettingsButtonClickEventHandler>();
        }

        private void OnDestroy()
        {
            EventSubscriptions.Remove<ExitButtonClickEventHandler>();
            EventSubscriptions.Remove<SettingsButtonClickEventHandler>();
        }

        private void Update()
        {
            // Escape goes through the same path as the exit button, so the handler's guards apply
            // to both.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitButtonOnClick();
            }
        }
    }
}
