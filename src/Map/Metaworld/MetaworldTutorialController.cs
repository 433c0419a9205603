/*
 * Decides whether the metaworld tutorial may show and then displays it. The tutorial is offered
 * only when the map tutorial is not completed and IsLevelPassed(1, 1, Normal) holds. Showing it
 * sets IsActive, which the map mover, the metaworld handler and the unpause popup handler read to
 * block drags and popups or to send extra analytics.
 */
using Analytics.Main;
using UnityEngine;

namespace Map.Metaworld
{
    public class MetaworldTutorialController
    {
        private readonly MetaworldTutorialView _view;
        private readonly global::Metaworld.IMetaworldController _metaworldController;
        private readonly IMainAnalyticsController _mainAnalyticsController;

        private bool _isActive;
        /// <summary>
        /// Local offset of the arrow relative to the button it is reparented to.
        /// </summary>
        private static readonly Vector3 ARROW_OFFSET = new Vector3(38f, -72f, -5f);

        public bool IsActive { get { return _isActive; } }

        public MetaworldTutorialController(MetaworldTutorialView view, global::Metaworld.IMetaworldController metaworldController,
            IMainAnalyticsController mainAnalyticsController)
        {
            _view = view;
            _metaworldController = metaworldController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public bool CanShowTutorial()
        {
            return !_metaworldController.MapTutorialCompleted && UserDataHolder.IsLevelPassed(1, 1, LevelType.Normal);
        }

        public void ShowTutorial()
        {
            // Nothing here resets the flag, so once the tutorial is shown it stays true for this
            // controller's lifetime.
            _isActive = true;
            _view.TutorialGroup.SetActive(true);
            // Reading .material makes Unity give the background its own material instance before
            // it is tinted 30 percent black.
            _view.Background.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0.3f));
            // Moving the button to the tutorial group's z places it at the same depth as the
            // tutorial layer.
            _view.MetaworldButton.transform.position = _view.MetaworldButton.transform.position.SetZ(_view.TutorialGroup.transform.position.z);
            _view.Arrow.transform.parent = _view.MetaworldButton.transform;
            _view.Arrow.transform.localPosition = ARROW_OFFSET;
            _mainAnalyticsController.SendTutorScreenView(1, true);
        }
    }
}
