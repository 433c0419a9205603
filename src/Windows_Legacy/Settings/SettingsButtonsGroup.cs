using Models;
using Music;
using Sounds;
using UnityEngine;
using Windows_Legacy;

namespace Windows_Legacy.Settings
{
    public class SettingsButtonsGroup : MonoBehaviour
    {
        #region Fields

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

        #endregion

        #region Mono

        private void OnEnable()
        {
            _soundButtonLine.SetActive(!Model.Root.Player.Options.Sound);
            _musicButtonLine.SetActive(!Model.Root.Player.Options.Music);

            _languageButtonSprite.SetSprite(GetSpriteNameForLanguage());

            var gpgButton = false;
#if !UNITY_WEBGL
            gpgButton = true;
#endif
            _mainButtonsGroup.transform.localPosition = gpgButton ? Vector3.zero : new Vector3(50, 0, 0);
            _gpgButton.SetActive(gpgButton);
        }

        #endregion

        #region Privates

        private string GetSpriteNameForLanguage()
        {
            switch (Languages.Localization.CurrentLanguage)
            {
                case Localizations.LanguageId.Ru: return "btn_ru";
                case Localizations.LanguageId.En: return "btn_en";
                default: return "btn_en";
            }
        }
            
        private void SoundButtonClick()
        {
            SoundsPlayer.SwitchSound(!Model.Root.Player.Options.Sound);
            _soundButtonLine.SetActive(!Model.Root.Player.Options.Sound);
        }

        private void MusicButtonClick()
        {
            MusicPlayer.SwitchMusic(!Model.Root.Player.Options.Music, true);
            _musicButtonLine.SetActive(!Model.Root.Player.Options.Music);
        }

        private void LanguageButtonClick()
        {
            WindowsManager.OpenWindow(WindowType.Language);
        }

        private void GPGButtonClick()
        {
            WindowsManager.OpenWindow(WindowType.GPG);
        }

        #endregion
    }
}
