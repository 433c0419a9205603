/*
 * Handles the metaworld button click by loading the current metaworld scene with entry mode None
 * and no extra data, after sending navigation analytics and playing the button sound. During the
 * metaworld tutorial it first reports the tutorial screen with false, where ShowTutorial reports
 * true.
 */
using Analytics_Legacy.Main;
using Metaworld;
using Sounds;
using Map_Legacy.Metaworld.Events;

namespace Map_Legacy.Metaworld.EventHandlers {
	public class OpenMetaworld : IEventHandler<MetaworldButtonClicked> {
		private readonly IMetaworldController _metaworldController;
		private readonly IMainAnalyticsController _mainAnalyticsController;
		private readonly MetaworldTutorialController _metaworldTutorialController; //TUTORIAL

		public OpenMetaworld(IMetaworldController metaworldController, IMainAnalyticsController mainAnalyticsController, MetaworldTutorialController metaworldTutorialController) {
			_metaworldController = metaworldController;
			_mainAnalyticsController = mainAnalyticsController;
			_metaworldTutorialController = metaworldTutorialController;
		}

		public void Handle(MetaworldButtonClicked eventMessage) {
			// A locked metaworld blocks entry unless the current type is V2.
			if (_metaworldController.GetCurrentMetaworldType() != MetaworldType.V2 && _metaworldController.IsMetaworldLocked()) {
				return;
			}

			if (_metaworldTutorialController.IsActive) { //TUTORIAL
				_mainAnalyticsController.SendTutorScreenView(1, false); //TUTORIAL
			}

			_mainAnalyticsController.SendSpecialLocationNavigation(true);

			SoundsPlayer.Play(SoundId.MetaworldButton);
			Scenes_Legacy.ScenesManager_Legacy.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), new MetaworldMapParams(MetaworldEntryMode.None, null));
		}
	}
}
