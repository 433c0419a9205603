/*
 * After a language change, resets the logo animation transforms for the current language, except
 * in the preloader scene.
 */
using Language;
using Language.Events;

namespace Scenes.EventHandlers
{
	public class FixLogoPositionWhenLangChanged : IEventHandler<LanguageChangedEvent>
	{
		private readonly IScenesController _scenesController;

		public FixLogoPositionWhenLangChanged(IScenesController scenesController)
		{
			_scenesController = scenesController;
		}

		public void Handle(LanguageChangedEvent eventMessage)
		{
			if(_scenesController.CurrentScene != SceneId.Preloader)
			{
				_scenesController.FixLogoPosition();
			}
		}
	}
}
