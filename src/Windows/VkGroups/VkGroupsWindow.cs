/*
 * Window with two buttons, each opening a social group URL from Config.SocialNetworks through
 * Application.OpenURL. The handlers are attached after base setup and detached after base
 * teardown.
 */
using Configs;
using UnityEngine;

namespace Windows.VkGroups
{
    public class VkGroupsWindow : Window
    {
        [SerializeField] private tk2dUIItem _thGroupButtonUiItem;
        [SerializeField] private tk2dUIItem _vkGroupButtonUiItem;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            // Setup and Teardown must pair up, because each Setup adds another handler; a second
            // Setup without a Teardown would open the URL twice per click.
            _vkGroupButtonUiItem.OnClick += OnVkGroupButtonClick;
            _thGroupButtonUiItem.OnClick += OnThGroupButtonClick;
        }

        public override void Teardown()
        {
            base.Teardown();

            _vkGroupButtonUiItem.OnClick -= OnVkGroupButtonClick;
            _thGroupButtonUiItem.OnClick -= OnThGroupButtonClick;
        }

        private static void OnVkGroupButtonClick()
        {
            Application.OpenURL(Config.SocialNetworks.VkOfficialGroupUrl);
        }

        private static void OnThGroupButtonClick()
        {
            Application.OpenURL(Config.SocialNetworks.VkThGroupUrl);
        }
    }
}
