/*
 * Shows the metaworld tutorial: activates the tutorial group, tints the background, moves the
 * metaworld button to the group's depth, hangs the arrow on it and reports the screen view.
 * IsActive is set by ShowTutorial and never cleared here; MapMoverWithClouds, OpenMetaworld and
 * ShowPopupWindowsAfterUnpause read it.
 */
using Analytics_Legacy.Main;
using Metaworld;
using UnityEngine;
using Utils.Extensions;

namespace Map_Legacy.Metaworld {
	public class MetaworldTutorialController {
		private static readonly Vector3 ARROW_OFFSET = new Vector3(38, -72, -5);

		private readonly MetaworldTutorialView _view;
		private readonly IMetaworldController _metaworldController;
		private readonly IMainAnalyticsController _mainAnalyticsController;

		private bool _isActive;

		public MetaworldTutorialController(MetaworldTutorialView view, IMetaworldController metaworldController, IMainAnalyticsController mainAnalyticsController) {
			_view = view;
			_metaworldController = metaworldController;
			_mainAnalyticsController = mainAnalyticsController;
		}

		public bool IsActive => _isActive;

		/// <summary>
		/// Returns true unconditionally.
		/// </summary>
		public bool CanShowTutorial() {
			return true;
		}

		public void ShowTutorial() {
			_isActive = true;

			_view.TutorialGroup.SetActive(true);

			_view.Background.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0.3f));

			// Only z changes, to the tutorial group's z.
			_view.MetaworldButton.transform.position = _view.MetaworldButton.transform.position.SetZ(_view.TutorialGroup.transform.position.z);

			// Reparenting makes the arrow follow the button, with ARROW_OFFSET as its local
			// position.
			_view.Arrow.transform.parent = _view.MetaworldButton.transform;
			_view.Arrow.transform.localPosition = ARROW_OFFSET;

			_mainAnalyticsController.SendTutorScreenView(1, true);
		}
	}
}
