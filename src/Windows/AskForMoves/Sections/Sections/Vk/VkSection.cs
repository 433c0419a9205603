/*
 * Vk section of the ask-for-moves window. Each slot click sends a request to that one friend and
 * marks the slot InProcess while waiting. On success it closes the window before calling OnClose
 * with true.
 */
using Localizations;
using SocialNetworks.Adapters.SocialUtils;
using Windows.Modules.FriendsPanels.Vk;
using Windows.Modules.FriendsPanels.Vk.Signals;
using Zenject;

namespace Windows.AskForMoves.Sections.Sections.Vk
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
            const LocalizationStringId message = LocalizationStringId.RequestWindowMovesRequestMessage;
            // The message text is always taken in Russian for this network.
            var text = Localization.GetString(LanguageId.Ru, message);

            var inviteData = new InviteData(text, "https://vk.com/treasure_hunters_game") {UserIds = new[] {vkFriendSlot.Data.SocialProfile.Uid}};
            // InProcess hides the slot's button and shows its spinner until the response arrives.
            vkFriendSlot.ChangeState(VkSlotState.InProcess);

            _socialRequestsSender.SendRequest(inviteData, response =>
            {
                if (response.IsSuccess)
                {
                    WindowsManager.CloseWindow(Windows.WindowId.AskForMoves)
                        .Then(() => _params.OnClose.Invoke(response.IsSuccess));
                }
                else
                {
                    // Code -101 returns the slot to ReadyToDo so the friend can be clicked again;
                    // any other failure marks it Fail, and the window stays open in both cases.
                    vkFriendSlot.ChangeState(response.Code == -101 ? VkSlotState.ReadyToDo : VkSlotState.Fail);
                }
            });
        }
    }
}
