/*
 * Keeps the sound, music and language buttons in step with the saved options and opens the
 * language and GPG windows. OnEnable refreshes every indicator each time the group is shown.
 */
using Music;
using Music.Events;
using Sound;
using Sound.Events;
using Language;
using UnityEngine;
using Zenject;

namespace Windows.Settings
{
    public class SettingsButtonsGroup : MonoBehaviour
    {
        [Inject] private readonly IWindowsController _windowsController;

        #region inspector variables
        [SerializeField] private GameObject _soundButtonLine;
        [SerializeField] private GameObject _musicButtonLine;
        [SerializeField] private tk2dSprite _languageButtonSprite;
        [SerializeField] private GameObject _mainButtonsGroup;
        [SerializeField] private GameObject _gpgButton;
        #endregion

        private void OnEnable()
        {
            // A line is shown over a button while its option is off.
            _soundButtonLine.SetActive(!UserDataHolder.Options.Sound);
            _musicButtonLine.SetActive(!UserDataHolder.Options.Music);
            _languageButtonSprite.SetSprite(GetSpriteNameForLanguage());
            
            bool isPlayServiceAvailable = false;
            // As written the flag ends up true, so the group stays at the origin and the GPG
            // button shows; false would shift the group 50 units right and hide the button.
            isPlayServiceAvailable = true;
            _mainButtonsGroup.transform.localPosition = isPlayServiceAvailable ? Vector3.zero : new Vector3(50, 0, 0);
            _gpgButton.SetActive(isPlayServiceAvailable);
        }

        private string GetSpriteNameForLanguage()
        {
            // Every language other than RU falls back to the English sprite.
            switch (LanguageController.CurrentLanguage)
            {
                case LangType.RU:
                    return "btn_ru";
                case LangType.EN:
                    return "btn_en";
                default:
                    return "btn_en";
            }
        }

        private void SoundButtonClick()
        {
            EventPublisher.Publish(new SwitchSoundRequested());
            // The line reads the option right after publishing, so it shows the new state only if
            // the event's handler changes the option during Publish.
            _soundButtonLine.SetActive(!UserDataHolder.Options.Sound);
        }

        private void MusicButtonClick()
        {
            EventPublisher.Publish(new SwitchMusicEvent());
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
