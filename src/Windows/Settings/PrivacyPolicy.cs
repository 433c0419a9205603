/*
 * Button that opens Config.PrivacyPolicy.Url through Application.OpenURL. The click handler is
 * attached in Initialize and detached in Dispose.
 */
using Configs;
using UnityEngine;
using Utils;

namespace Windows.Settings
{
    public class PrivacyPolicy : MonoBeh
    {
        [SerializeField] private tk2dUIItem _buttonUiItem;

        protected override void Initialize()
        {
            _buttonUiItem.OnClick += OnPrivatePolicyButtonClick;
        }

        protected override void Dispose()
        {
            _buttonUiItem.OnClick -= OnPrivatePolicyButtonClick;
        }

        private static void OnPrivatePolicyButtonClick()
        {
            Application.OpenURL(Config.PrivacyPolicy.Url);
        }
    }
}
