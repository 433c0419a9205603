/*
 * Switches between three button groups and handles their clicks. ShowButtons only activates a
 * group and never deactivates the others, so HideButtons is the reset step before showing a
 * different type. The completion, coming-soon and return handlers all publish the same
 * EndSeasonButtonClickEvent, while the update handler records an analytics click and calls
 * OpenMarket on the update controller.
 */
using UnityEngine;
using Zenject;
using Events.MapEvents;
using ApplicationUpdate;

public class EndSeasonButtonController : MonoBehaviour 
{
    [Inject]
    private IApplicationUpdateController _applicationUpdateController;
    [Inject]
    private IAnalyticsController _analyticsController;

    [SerializeField]
    private GameObject _needToCompleteSeasonGroup;
    [SerializeField]
    private GameObject _newVersionSoonGroup;
    [SerializeField]
    private GameObject _updateAvailableGroup;

    /// <summary>
    /// For NewVersionSoon the group depends on whether an update is available at the time of the
    /// call. With one, the update group shows and a view event is sent on each call; without one,
    /// the coming-soon group shows. Other enum values change nothing.
    /// </summary>
    public void ShowButtons(EndSeasonButtonsType type)
    {
        switch (type)
        {
            case EndSeasonButtonsType.NeedToCompleteSeason:
                _needToCompleteSeasonGroup.SetActive(true);
                break;
            case EndSeasonButtonsType.NewVersionSoon:
                if (_applicationUpdateController.IsUpdateAvailable)
                {
                    _updateAvailableGroup.SetActive(true);                                       
                    _analyticsController.SendUpdateLevelsEndedScreenViewEvent();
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

    private void CompleteSeasonButtonClick()
    {
        EventPublisher.Publish(new EndSeasonButtonClickEvent());
    }

    private void NewVersionSoonButtonClick()
    {
        EventPublisher.Publish(new EndSeasonButtonClickEvent());
    }

    /// <summary>
    /// The analytics click is sent before OpenMarket is called, and the call is tagged as coming
    /// from the map button.
    /// </summary>
    private void UpdateButtonClick()
    {
        _analyticsController.SendUpdateLevelsEndedClickEvent();
        _applicationUpdateController.OpenMarket(ApplicationUpdateCallReason.FromMapButton);
    }

    private void ReturnButtonClick()
    {
        EventPublisher.Publish(new EndSeasonButtonClickEvent());
    }
}
