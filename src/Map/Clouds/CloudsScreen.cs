/*
 * Shows one of three button groups over the clouds. It shows the complete-season prompt, or for
 * the new-version case either the update offer (with an analytics view event) or the coming-soon
 * notice, depending on update availability. HideButtons turns all three off. The complete-season,
 * coming-soon and return buttons all publish the same CloudsScreenButtonClicked event, which the
 * ReturnToMap handler subscribed in Awake answers. The update button instead sends a click event
 * and calls OpenMarket.
 */
using ApplicationUpdate;
using Map.Clouds.EventHandlers;
using Map.Clouds.Events;
using Analytics.Main;
using UnityEngine;
using Zenject;

namespace Map.Clouds
{
    public class CloudsScreen : MonoBehaviour
    {
        [SerializeField] private GameObject _needToCompleteSeasonGroup;
        [SerializeField] private GameObject _newVersionSoonGroup;
        [SerializeField] private GameObject _updateAvailableGroup;

        [Inject] private IApplicationUpdateController _applicationUpdateController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        
        public CloudsScreen()
        {
        }

        public void ShowButtons(CloudsScreenType type)
        {
            // Turns on only the matching group and turns none off. Types without a case show
            // nothing.
            switch (type)
            {
                case CloudsScreenType.NeedToCompleteSeason:
                    _needToCompleteSeasonGroup.SetActive(true);
                    break;
                case CloudsScreenType.NewVersionSoon:
                    // Availability is read each time the buttons are shown, not cached.
                    if (_applicationUpdateController.IsUpdateAvailable)
                    {
                        _updateAvailableGroup.SetActive(true);
                        _mainAnalyticsController.SendUpdateLevelsEndedScreenViewEvent();
                    }
                    else
                    {
                        _newVersionSoonGroup.SetActive(true);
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
            // The subscription lasts for the component's lifetime and is removed in OnDestroy.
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
