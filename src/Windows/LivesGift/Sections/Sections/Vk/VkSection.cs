/*
 * Gifts lives to one Vk in-app friend per slot click. The slot is set to InProcess, a LivesGift
 * post message goes to that friend's uid, and the window closes through _params.OnClose when the
 * callback runs, with the callback's argument ignored.
 */
using System.Collections.Generic;
using Localizations;
using Models.Roots.Players;
using Models.Roots.Players.Resources.Lives;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Windows.Modules.FriendsPanels.Vk;
using Windows.Modules.FriendsPanels.Vk.Signals;
using Zenject;

namespace Windows.LivesGift.Sections.Sections.Vk
{
    public class VkSection : Section
    {
        [Inject] private VkFriendSlotButtonHasBeenClicked _vkFriendSlotButtonHasBeenClicked;

        [SerializeField] private VkFriendsPanel _vkFriendsPanel = null;

        public override void Setup(LivesGiftWindowParams @params)
        {
            base.Setup(@params);

            _vkFriendsPanel.Setup(SocialFriendType.InApp);
        }

        protected override void Initialize()
        {
            _vkFriendSlotButtonHasBeenClicked += OnFriendSlotButtonHasBeenClicked;
        }

        protected override void Dispose()
        {
            _vkFriendSlotButtonHasBeenClicked -= OnFriendSlotButtonHasBeenClicked;
        }

        private void OnFriendSlotButtonHasBeenClicked(VkFriendSlot vkFriendSlot)
        {
            vkFriendSlot.ChangeState(VkSlotState.InProcess);
            // The list holds only the clicked friend's uid, while the Fb gift section passes every
            // selected uid to the same call.
            _postMessagesSender.SendPostMessage(new List<string>()
            {
                vkFriendSlot.Data.SocialProfile.Uid
            }, PostMessages.PostMessageContentId.LivesGift, b =>
            {
                WindowsManager.CloseWindow(WindowId.LivesGift).Then(_params.OnClose);
            });
        }
    }
}
