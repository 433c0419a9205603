/*
 * A window whose one button opens the URL that Config.Market returns for Config.Platform. Setup
 * hooks the button, and Teardown unhooks it.
 */
using Configs;
using UnityEngine;

namespace Windows.ForceUpdate
{
    public class ForceUpdateWindow : Window
    {
        [SerializeField] private tk2dUIItem _uiItem = default;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _uiItem.OnClick += OnClick;
        }

        public override void Teardown()
        {
            base.Teardown();
            _uiItem.OnClick -= OnClick;
        }

        private static void OnClick()
        {
            Application.OpenURL(Config.Market.GetUrl(Config.Platform));
        }
    }
}
