/*
 * Vk section of the ask-for-lives window. It fills its friends panel with in-app friends and
 * handles each slot click by asking that one friend for lives. Progress is tracked on the clicked
 * slot rather than by closing the window, so several friends can be asked in turn.
 */
using Localizations;
using SocialNetworks.Adapters.SocialUtils;
using Windows.Modules.FriendsPanels.Vk;
using Windows.Modules.FriendsPanels.Vk.Signals;
using Zenject;

namespace Windows.AskForLives.Sections.Vk
{
    public class VkSection : Section
    {
        [Inject] private VkFriendSlotButtonHasBeenClicked _vkFriendSlotButtonHasBeenClicked;
        
        [UnityEngine.SerializeField] private VkFriendsPanel _vkFriendsPanel;

        protected override void Initialize()
        {
            _vkFriendSlotButtonHasBeenClicked += OnFriendSlotButtonHasBeenClicked;
            _vkFriendsPanel.Setup(SocialNetworks.SocialFriendType.InApp);
        }

        protected override void Dispose()
        {
            _vkFriendSlotButtonHasBeenClicked -= OnFriendSlotButtonHasBeenClicked;
        }

        private void OnFriendSlotButtonHasBeenClicked(VkFriendSlot vkFriendSlot)
        {
            const LocalizationStringId message = LocalizationStringId.lifeFromFriends;
            // The message text is always taken in Russian for this network.
            var text = Localization.GetString(LanguageId.Ru, message);

            var inviteData = new InviteData(text, "https://vk.com/treasure_hunters_game") {UserIds = new[] {vkFriendSlot.Data.SocialProfile.Uid}};
            // InProcess hides the slot's button and shows its spinner until a callback sets the
            // final state.
            vkFriendSlot.ChangeState(VkSlotState.InProcess);

            _socialRequestsSender.SendRequest(inviteData, response =>
            {
                if (response.IsSuccess)
                {
                    // Only after the request succeeds is a Lives post message sent to the same
                    // friend; its result alone decides whether the slot ends at Success or Fail.
                    _postMessagesSender.SendPostMessage(new() {vkFriendSlot.Data.SocialProfile.Uid}, PostMessages.PostMessageContentId.Lives, isSuccess =>
                    {
                        var vkSlotState = isSuccess ? VkSlotState.Success : VkSlotState.Fail;
                        vkFriendSlot.ChangeState(vkSlotState);
                    });
                }
                else
                {
                    // A failed request with code -101 puts the slot back to ReadyToDo, showing its
                    // button again so the friend can be asked once more; any other failure marks
                    // it Fail.
                    vkFriendSlot.ChangeState(response.Code == -101 ? VkSlotState.ReadyToDo : VkSlotState.Fail);
                }
            });
        }
    }
}
