/*
 * Fb section of the ask-for-lives window. It fills its friends panel with in-app friends. When the
 * panel's send signal delivers a friend list, it sends one app request to all of them, then a
 * Lives post message, and closes the window once both succeed.
 */
using System.Collections.Generic;
using System.Linq;
using Localizations;
using PostMessages;
using SocialNetworks.Adapters.SocialUtils;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Fb.Signals;
using Zenject;

namespace Windows.AskForLives.Sections.Fb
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

            const LocalizationStringId message = LocalizationStringId.lifeFromFriends;
            // The message text is always taken in English for this network, whatever the player's
            // language.
            var text = Localization.GetString(LanguageId.En, message);
            // The same uid array feeds both the request and the later post message, so both reach
            // the same friends.
            var userIds = data.Select(d => d.SocialProfile.Uid).ToArray();

            var inviteData = new InviteData(text, "https://apps.facebook.com/treasurehuntersgame") {UserIds = userIds};
            // The post message goes out only after the request succeeds, and the window closes
            // only when the post message also succeeds; a failure at either step leaves the window
            // open with no further handling here.
            _socialRequestsSender.SendRequest(inviteData, response =>
            {
                if (response.IsSuccess)
                    _postMessagesSender.SendPostMessage(userIds.ToList(), PostMessageContentId.Lives, isSuccess =>
                    {
                        if (isSuccess)
                            WindowsManager.CloseWindow(Windows.WindowId.AskForLives);
                    });
            });
        }
    }
}
