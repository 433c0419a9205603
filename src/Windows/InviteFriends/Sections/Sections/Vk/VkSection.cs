/*
 * Invites one Vk friend per slot click and shows the progress of the send on that slot. Setup
 * fills the panel with friends not in the app. Initialize and Dispose add and remove the
 * slot-click handler. Unlike the Fb invite section, a successful send does not close the window,
 * so several friends can be invited one after another.
 */
using Localizations;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Windows.Modules.FriendsPanels.Vk;
using Windows.Modules.FriendsPanels.Vk.Signals;
using Zenject;

namespace Windows.InviteFriends.Sections.Sections.Vk
{
    public class VkSection : Section
    {
        [Inject] private VkFriendSlotButtonHasBeenClicked _vkFriendSlotButtonHasBeenClicked;

        [SerializeField] private VkFriendsPanel _vkFriendsPanel = null;

        public override void Setup(InviteFriendsWindowParams @params)
        {
            base.Setup(@params);

            _vkFriendsPanel.Setup(SocialFriendType.NotInApp);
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
            var message = Localization.GetString(LocalizationStringId.SelectFriendsWindowSendInviteMessage);

            // Only the clicked friend's uid goes into UserIds. The message is always the
            // select-friends string, whatever the call reason.
            var data = new InviteData(message, "https://vk.example/game")
            {
                UserIds = new[]
                {
                    vkFriendSlot.Data.SocialProfile.Uid
                }
            };

            // The slot switches to InProcess before the send starts, and the callback later moves
            // it to Success or to one of the failure states.
            vkFriendSlot.ChangeState(VkSlotState.InProcess);

            _socialInvitesSender.SendInvite(data, response =>
            {
                if (response.IsSuccess)
                {
                    vkFriendSlot.ChangeState(VkSlotState.Success);
                }
                else
                {
                    // Code -101 puts the slot back to ReadyToDo, so it can be pressed again; any
                    // other failure shows Fail.
                    vkFriendSlot.ChangeState(response.Code == -101 ? VkSlotState.ReadyToDo : VkSlotState.Fail);
                }
            });
        }
    }
}
