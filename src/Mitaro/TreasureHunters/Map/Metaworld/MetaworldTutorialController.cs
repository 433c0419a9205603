/*
 * Shows the map's metaworld tutorial. Once ShowTutorial sets IsActive, map dragging and the popups
 * after unpause are blocked.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Metaworld;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Metaworld
{
    public class MetaworldTutorialController
    {
        private static readonly Vector3 ARROW_OFFSET = new Vector3(38, -72, -5);

        private readonly MetaworldTutorialView _view;
        private readonly IMetaworldController _metaworldController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private bool _isActive;

        public MetaworldTutorialController(MetaworldTutorialView view, IMetaworldController metaworldController, IMainAnalyticsController mainAnalyticsController)
        {
            _view = view;
            _metaworldController = metaworldController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public bool IsActive { get { return _isActive; } }

        public bool CanShowTutorial()
        {
            // True only when the map tutorial is not completed and UserDataHolder reports the
            // Normal level with arguments 1, 1 as passed.
            return _metaworldController.MapTutorialCompleted == false
                && UserDataHolder.IsLevelPassed(1, 1, LevelType.Normal);
        }

        public void ShowTutorial()
        {
            _isActive = true;
            _view.TutorialGroup.SetActive(true);

            // Dims the background with a translucent black tint. The button is then moved to the
            // tutorial group's depth, and the arrow is attached to it at ARROW_OFFSET so it
            // follows the button.
            _view.Background.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0f, 0f, 0f, 0.3f));

            _view.MetaworldButton.transform.position = _view.MetaworldButton.transform.position.SetZ(
                _view.TutorialGroup.transform.position.z);

            _view.Arrow.transform.parent = _view.MetaworldButton.transform;
            _view.Arrow.transform.localPosition = ARROW_OFFSET;

            _mainAnalyticsController.SendTutorScreenView(1, true);
        }
    }
}
