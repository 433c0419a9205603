/*
 * Drives the settings buttons for sound, music, language and the games service, refreshing their
 * state each time the group is enabled. Sound and music toggles are requested through published
 * events, and each line object is active while its option is off.
 */
using UnityEngine;
using Zenject;
using Language;

namespace Windows 
{
	public class SettingsButtonsGroup : MonoBehaviour
	{
		[Inject] 
		private readonly IWindowsController _windowsController;

		[SerializeField]
		private GameObject _soundButtonLine;
		
		[SerializeField]
		private GameObject _musicButtonLine;

		[SerializeField]
		private tk2dSprite _languageButtonSprite;

		[SerializeField]
		private GameObject _mainButtonsGroup;

		[SerializeField]
		private GameObject _gpgButton;

		private void OnEnable()
		{
			_soundButtonLine.SetActive(!UserDataHolder.Options.Sound);
			_musicButtonLine.SetActive(!UserDataHolder.Options.Music);
			
			_languageButtonSprite.SetSprite(GetSpriteNameForLanguage());

			bool isGpGamesAvailable = true;
			// The main buttons sit at the origin when the games button shows, and shift 50 units
			// right when it is hidden.
			_mainButtonsGroup.transform.localPosition = isGpGamesAvailable ? Vector3.zero : new Vector3(50, 0, 0);
			_gpgButton.SetActive(isGpGamesAvailable);
		}

		private string GetSpriteNameForLanguage()
		{
			switch (LanguageController.CurrentLanguage)
			{
				case LangType.RU:
					return "btn_ru";

				case LangType.EN:
					return "btn_en";

				// Any language other than RU or EN uses the English button sprite.
				default:
					return "btn_en";
			}
		}

		private void SoundButtonClick()
		{
			EventPublisher.Publish(new Events.SwitchSoundRequested());
			_soundButtonLine.SetActive(!UserDataHolder.Options.Sound);
		}

		private void MusicButtonClick()
		{
			EventPublisher.Publish(new Events.SwitchMusicRequested());
			_musicButtonLine.SetActive(!UserDataHolder.Options.Music);
		}

		private void LanguageButtonClick()
		{
			_windowsController.OpenWindow(WindowType.Language, null);
		}

		private void GPGButtonClick()
		{
			_windowsController.OpenWindow(WindowType.GPG, null);
		}
	}
}
