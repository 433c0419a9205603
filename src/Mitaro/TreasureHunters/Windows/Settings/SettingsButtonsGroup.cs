using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Music.Events;
using Mitaro.TreasureHunters.Sound.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Settings
{
	public class SettingsButtonsGroup : MonoBehaviour
	{
		[Inject] private readonly IWindowsController _windowsController;
		
		[SerializeField] private GameObject _soundButtonLine;
		[SerializeField] private GameObject _musicButtonLine;
		[SerializeField] private tk2dSprite _languageButtonSprite;
		[SerializeField] private GameObject _mainButtonsGroup;
		[SerializeField] private GameObject _gpgButton;

		private void OnEnable()
		{
			_soundButtonLine.SetActive(!UserDataHolder.Options.Sound);
			_musicButtonLine.SetActive(!UserDataHolder.Options.Music);
			_languageButtonSprite.SetSprite(GetSpriteNameForLanguage());
			
			bool isEditor = false;
			#if UNITY_EDITOR
			isEditor = true;
			#endif
			
			_mainButtonsGroup.transform.localPosition = isEditor ? Vector3.zero : new Vector3(50, 0, 0);
			_gpgButton.SetActive(isEditor);
		}
		
		private string GetSpriteNameForLanguage()
		{
			switch (LanguageController.CurrentLanguage)
			{
				case LangType.RU:
					return "btn_ru";
				case LangType.EN:
					return "btn_en";
			}

			return "btn_en";
		}
		
		private void SoundButtonClick()
		{
			EventPublisher.Publish(new SwitchSoundRequested());
			_soundButtonLine.SetActive(!UserDataHolder.Options.Sound);
		}

		private void MusicButtonClick()
		{
			EventPublisher.Publish(new SwitchMusicEvent());
			_musicButtonLine.SetActive(!UserDataHolder.Options.Music);
		}

		private void LanguageButtonClick()
		{
			_windowsController.OpenWindow(WindowType.Language);
		}

		private void GPGButtonClick()
		{
			_windowsController.OpenWindow(WindowType.GPG);
		}
		
	}
}
