/*
 * Settings panel for sound, music and language, with a button that opens the Gpg window.
 * Initialize subscribes to the buttons and to the language, sound and music signals, and applies
 * the model's current values once. Dispose removes every one of those subscriptions. Button clicks
 * only request changes through SoundsPlayer, MusicPlayer or WindowsManager. The sprite and line
 * visuals change only in the signal handlers, which the initial calls also reuse.
 */
using System;
using Configs;
using DG.Tweening;
using Localizations;
using Localizations.Signals;
using Models.Roots.Players.Options;
using Music;
using Music.Signals;
using Sounds;
using Sounds.Signals;
using tk2dRuntime.TileMap;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Windows.Settings
{
    public class Options : MonoBeh
    {
        [Inject] private readonly OptionsModel _optionsModel;
        [Inject] private LanguageHasBeenChanged _languageHasBeenChanged;
        [Inject] private MusicHasBeenSwitched _musicHasBeenSwitched;
        [Inject] private SoundHasBeenSwitched _soundHasBeenSwitched;
        [SerializeField] private tk2dSprite _languageButtonSprite;
        [SerializeField] private tk2dUIItem _languageButtonUiItem;
        [SerializeField] private GameObject _musicButtonLine;
        [SerializeField] private tk2dUIItem _musicButtonUiItem;
        [SerializeField] private GameObject _soundButtonLine;
        [SerializeField] private tk2dUIItem _soundButtonUiItem;
        [SerializeField] private tk2dUIItem _gpgButtonUiItem;

        protected override void Initialize()
        {
            _soundButtonUiItem.OnClick += OnSoundButtonClick;
            _musicButtonUiItem.OnClick += OnMusicButtonClick;
            _languageButtonUiItem.OnClick += OnLanguageButtonClick;
            _gpgButtonUiItem.OnClick += OnGpgButtonClick;

            _languageHasBeenChanged += OnLanguageHasBeenChanged;
            _soundHasBeenSwitched += OnSoundHasBeenSwitched;
            _musicHasBeenSwitched += OnMusicHasBeenSwitched;

            // Without these direct calls, the view would keep its prefab state until the first
            // change signal arrived.
            OnLanguageHasBeenChanged(_optionsModel.Language);
            OnSoundHasBeenSwitched(_optionsModel.Sound);
            OnMusicHasBeenSwitched(_optionsModel.Music);

            // The Gpg button is visible only on Android, and the language button only where
            // IsMobile is true for the platform.
            _gpgButtonUiItem.gameObject.SetActive(Config.Platform == Platform.Android);
            _languageButtonUiItem.gameObject.SetActive(Config.Platform.IsMobile());
        }

        protected override void Dispose()
        {
            _soundButtonUiItem.OnClick -= OnSoundButtonClick;
            _musicButtonUiItem.OnClick -= OnMusicButtonClick;
            _languageButtonUiItem.OnClick -= OnLanguageButtonClick;
            _gpgButtonUiItem.OnClick -= OnGpgButtonClick;

            _languageHasBeenChanged -= OnLanguageHasBeenChanged;
            _soundHasBeenSwitched -= OnSoundHasBeenSwitched;
            _musicHasBeenSwitched -= OnMusicHasBeenSwitched;
        }

        private void OnSoundButtonClick()
        {
            // Toggles by requesting the inverse of the stored flag. The model itself is not
            // written here.
            SoundsPlayer.SwitchSound(!_optionsModel.Sound, true);
        }

        private void OnMusicButtonClick()
        {
            MusicPlayer.SwitchMusic(!_optionsModel.Music, true);
        }

        private static void OnLanguageButtonClick()
        {
            WindowsManager.OpenWindow(WindowId.Language);
        }

        private void OnLanguageHasBeenChanged(LanguageId languageId)
        {
            // The sprite name comes from the enum member name in lower case with a btn_ prefix;
            // for example, a member named En would select btn_en.
            var name = $"btn_{languageId.ToString().ToLower()}";
            _languageButtonSprite.SetSprite(name);
        }

        private void OnSoundHasBeenSwitched(bool value)
        {
            // The line is active while the option is off (value false) and hidden while it is on.
            _soundButtonLine.SetActive(!value);
        }

        private void OnMusicHasBeenSwitched(bool value)
        {
            _musicButtonLine.SetActive(!value);
        }

        private static void OnGpgButtonClick()
        {
            WindowsManager.OpenWindow(WindowId.Gpg);
        }
    }
}
