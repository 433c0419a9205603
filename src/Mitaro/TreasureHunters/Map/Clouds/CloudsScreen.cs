/*
 * Shows one group of buttons on the cloud screen and hides them all on request. From Awake to
 * OnDestroy it subscribes the ReturnToMap handler. That handler answers the
 * CloudsScreenButtonClicked message, published by three of the click methods, by opening the
 * clouds and hiding the buttons. The update button instead sends an analytics click event and
 * opens the market through the update controller.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.ApplicationUpdate;
using Mitaro.TreasureHunters.Map.Clouds.EventHandlers;
using Mitaro.TreasureHunters.Map.Clouds.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Clouds
{
	public class CloudsScreen : MonoBehaviour
	{
		[Inject]
		private IApplicationUpdateController _applicationUpdateController;
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;

		[SerializeField] private GameObject _needToCompleteSeasonGroup;
		[SerializeField] private GameObject _newVersionSoonGroup;
		[SerializeField] private GameObject _updateAvailableGroup;

		public void ShowButtons(CloudsScreenType type)
		{
			// Only the chosen group is activated and none is deactivated, so HideButtons must run
			// before a different type is shown.
			switch(type)
			{
				case CloudsScreenType.NeedToCompleteSeason:
					_needToCompleteSeasonGroup.SetActive(true);
					break;
				case CloudsScreenType.NewVersionSoon:
					{
						// When an update is available, the update group is shown instead of the
						// new-version group and a view event is sent.
						if (_applicationUpdateController.IsUpdateAvailable)
						{
							_updateAvailableGroup.SetActive(true);
							_mainAnalyticsController.SendUpdateLevelsEndedScreenViewEvent();
						}
						else
						{
							_newVersionSoonGroup.SetActive(true);
						}
					}
					
					break;
			}
		}

		public void HideButtons()
		{
			_needToCompleteSeasonGroup.SetActive(false);
			_newVersionSoonGroup.SetActive(false);
			_updateAvailableGroup.SetActive(false);
		}

		private void Awake()
		{
			EventSubscriptions.Add<ReturnToMap>();
		}

		private void OnDestroy()
		{
			EventSubscriptions.Remove<ReturnToMap>();
		}

		private void CompleteSeasonButtonClick()
		{
			EventPublisher.Publish(new CloudsScreenButtonClicked());
		}

		private void NewVersionSoonButtonClick()
		{
			EventPublisher.Publish(new CloudsScreenButtonClicked());
		}

		private void UpdateButtonClick()
		{
			_mainAnalyticsController.SendUpdateLevelsEndedClickEvent();
			_applicationUpdateController.OpenMarket(ApplicationUpdateCallReason.FromMapButton);
		}

		private void ReturnButtonClick()
		{
			EventPublisher.Publish(new CloudsScreenButtonClicked());
		}
	}
}
