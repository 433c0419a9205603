/*
 * Turns settings and exit presses, and the Escape key, into published events, and keeps their
 * handlers subscribed only for its own lifetime.
 */
using SceneControlsPanel.Events;
using UnityEngine;

namespace SceneControlsPanel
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
			EventSubscriptions.Add<EventHandlers.ExitButtonClickEventHandler>();
			EventSubscriptions.Add<EventHandlers.SettingsButtonClickEventHandler>();
		}

		private void OnDestroy()
		{
			// Removing in OnDestroy pairs with the Awake subscriptions, so the handlers do not
			// stay registered after the panel is gone.
			EventSubscriptions.Remove<EventHandlers.ExitButtonClickEventHandler>();
			EventSubscriptions.Remove<EventHandlers.SettingsButtonClickEventHandler>();
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				ExitButtonOnClick();
			}
		}
	}
}
