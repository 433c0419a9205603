/*
 * Fb section of the ask-for-moves window. It fills its friends panel with in-app friends and, when
 * the send signal delivers a non-empty list, sends one request to all of them. On success it
 * closes the window and then reports to the caller through OnClose.
 */
using System.Collections.Generic;
using System.Linq;
using Localizations;
using SocialNetworks.Adapters.SocialUtils;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Fb.Signals;
using Zenject;

namespace Windows.AskForMoves.Sections.Sections.Fb
{
    public class FbSection : Section
    {
        [Inject] private FbSendButtonHasBeenClicked _fbSendButtonHasBeenClicked;

        [UnityEngine.SerializeField] private FbFriendsPanel _fbFriendsPanel;

        protected override void Initialize()
        {
            base.Initialize();
            _fbSendButtonHasBeenClicked += OnFbSendButtonHasBeenClicked;
            _fbFriendsPanel.Setup(SocialNetworks.SocialFriendType.InApp);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _fbSendButtonHasBeenClicked -= OnFbSendButtonHasBeenClicked;
        }

        private void OnFbSendButtonHasBeenClicked(List<FbFriendSlotData> data)
        {
            // An empty list sends nothing and leaves the window open.
            if (data.Count == 0)
                return;

            const LocalizationStringId message = LocalizationStringId.RequestWindowMovesRequestMessage;
            // The message text is always taken in English for this network.
            var text = Localization.GetString(LanguageId.En, message);
            var userIds = data.Select(d => d.SocialProfile.Uid).ToArray();

            var inviteData = new InviteData(text, "https://apps.facebook.com/treasurehuntersgame") {UserIds = userIds};
            // Only a successful response closes the window, so OnClose is always invoked with
            // true, and only after the close completes; on failure nothing happens and the window
            // stays open.
            _socialRequestsSender.SendRequest(inviteData, response =>
            {
                if (response.IsSuccess)
                {
                    WindowsManager.CloseWindow(Windows.WindowId.AskForMoves)
                        .Then(() => _params.OnClose.Invoke(response.IsSuccess));
                }
            });
        }
    }
}
