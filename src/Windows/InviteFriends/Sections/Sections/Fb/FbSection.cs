/*
 * Sends invites to the friends picked in the Fb friends panel. Setup fills the panel with friends
 * not yet in the app. Initialize subscribes to the panel's send signal and Dispose unsubscribes.
 * On send, the handler picks a message, builds InviteData with the selected uids and a link per
 * network, and closes the window through _params.OnClose only once the sender reports success.
 */
using System.Collections.Generic;
using System.Linq;
using Localizations;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Fb.Signals;
using Zenject;

namespace Windows.InviteFriends.Sections.Sections.Fb
{
    public class FbSection : Section
    {
        [Inject] private FbSendButtonHasBeenClicked _fbSendButtonHasBeenClicked;

        [SerializeField] private FbFriendsPanel _fbFriendsPanel = null;

        public override void Setup(InviteFriendsWindowParams @params)
        {
            base.Setup(@params);

            _fbFriendsPanel.Setup(SocialFriendType.NotInApp);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _fbSendButtonHasBeenClicked += OnFbSendButtonHasBeenClicked;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _fbSendButtonHasBeenClicked -= OnFbSendButtonHasBeenClicked;
        }

        private void OnFbSendButtonHasBeenClicked(List<FbFriendSlotData> data)
        {
            // An empty selection sends nothing and leaves the window open.
            if (data.Count == 0)
            {
                return;
            }

            var message = string.Empty;

            // The Match3StartOrWin reason gets the fixed select-friends message. Any other reason
            // gets one of four playWithFriends strings.
            if (_params.CallReason == CallReason.Match3StartOrWin)
            {
                message = Localization.GetString(LocalizationStringId.SelectFriendsWindowSendInviteMessage);
            }
            else
            {
                var list = new List<LocalizationStringId>()
                {
                    LocalizationStringId.playWithFriends1,
                    LocalizationStringId.playWithFriends2,
                    LocalizationStringId.playWithFriends3,
                    LocalizationStringId.playWithFriends4
                };

                // Unity's integer Random.Range excludes its upper bound, so t is 0 to 3, always a
                // valid index into the four-item list.
                var t = Random.Range(0, list.Count);

                message = Localization.GetString(list[t]);
            }

            // The default link passed here is the same value added below as the Fb entry of
            // LinkSet.
            var inviteData = new InviteData(message, "https://fb.example/game");
            inviteData.LinkSet.Add(SocialNetworkId.Fb, "https://fb.example/game");
            inviteData.LinkSet.Add(SocialNetworkId.Vk, "https://vk.example/game");
            inviteData.LinkSet.Add(SocialNetworkId.Ok, "http://ok.example/game");
            inviteData.UserIds = data.Select(d => d.SocialProfile.Uid).ToArray();

            // When the send fails, nothing happens here and the window stays open.
            _socialInvitesSender.SendInvite(inviteData, response =>
            {
                if (response.IsSuccess)
                {
                    WindowsManager.CloseWindow(WindowId.InviteFriends).Then(_params.OnClose);
                }
            });
        }
    }
}
