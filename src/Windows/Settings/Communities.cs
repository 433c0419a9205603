/*
 * Wires the community buttons. The Fb and Ok buttons open group URLs from Config.SocialNetworks,
 * and the Vk button opens the VkGroups window. The Vk and Ok buttons are shown only for Russian:
 * their visibility is set from the stored language on Initialize and updated whenever
 * LanguageHasBeenChanged fires. Every handler attached in Initialize is removed in Dispose.
 */
using Models.Roots.Players.Options;
using Localizations.Signals;
using Localizations;
using Utils;

using Configs;
using UnityEngine;

using Zenject;
namespace Windows.Settings
{
    public class Communities: MonoBeh
    {
        [Inject] private LanguageHasBeenChanged _languageHasBeenChanged;
        [Inject] private OptionsModel _optionsModel;
        
        [SerializeField] private tk2dUIItem _fbButtonUiItem;
        [SerializeField] private GameObject _okButton;
        [SerializeField] private tk2dUIItem _okButtonUiItem;
        [SerializeField] private GameObject _vkButton;
        [SerializeField] private tk2dUIItem _vkButtonUiItem;

        protected override void Initialize()
        {
            _vkButtonUiItem.OnClick += OnVkButtonClick;
            _okButtonUiItem.OnClick += OnOkButtonClick;
            _fbButtonUiItem.OnClick += OnFbButtonClick;
            _languageHasBeenChanged += OnLanguageHasBeenChanged;
            // Applies the stored language now, so visibility is correct before any change event
            // arrives.
            OnLanguageHasBeenChanged(_optionsModel.Language);
        }

        protected override void Dispose()
        {
            _vkButtonUiItem.OnClick -= OnVkButtonClick;
            _okButtonUiItem.OnClick -= OnOkButtonClick;
            _fbButtonUiItem.OnClick -= OnFbButtonClick;
            _languageHasBeenChanged -= OnLanguageHasBeenChanged;
        }

        private static void OnFbButtonClick()
        {
            Application.OpenURL(Config.SocialNetworks.FbGroupUrl);
        }

        private static void OnVkButtonClick()
        {
            WindowsManager.OpenWindow(WindowId.VkGroups, null);
        }

        private static void OnOkButtonClick()
        {
            Application.OpenURL(Config.SocialNetworks.OkGroupUrl);
        }

        private void OnLanguageHasBeenChanged(LanguageId languageId)
        {
            // Only LanguageId.Ru shows the Vk and Ok buttons; every other language hides them.
            var isRu = languageId == LanguageId.Ru;
            _vkButton.SetActive(isRu);
            _okButton.SetActive(isRu);
        }
    }
}
