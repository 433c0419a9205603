/*
 * Sends a LivesGift post message to the Fb friends picked in a panel of friends already in the
 * app, then closes the window through _params.OnClose. The callback's argument is ignored, so the
 * window closes once the callback runs, whatever the result of the send.
 */
using System.Collections.Generic;
using System.Linq;
using Localizations;
using UnityEngine;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Fb.Signals;
using Zenject;

namespace Windows.LivesGift.Sections.Sections.Fb
{
    public class FbSection : Section
    {
        [Inject] private FbSendButtonHasBeenClicked _fbSendButtonHasBeenClicked;

        [SerializeField] private FbFriendsPanel _fbFriendsPanel = null;

        public override void Setup(LivesGiftWindowParams @params)
        {
            base.Setup(@params);

            _fbFriendsPanel.Setup(SocialNetworks.SocialFriendType.InApp);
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
            
            var uInds = data.Select(d => d.SocialProfile.Uid).ToList();

            _postMessagesSender.SendPostMessage(uInds, PostMessages.PostMessageContentId.LivesGift, b =>
            {
                WindowsManager.CloseWindow(WindowId.LivesGift).Then(_params.OnClose);
            });
        }
    }
}
