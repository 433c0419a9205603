/*
 * Adds an ask button to the paid Lives section; the base class still handles the coin purchase. If
 * no social network is linked, the click opens the Auth window with the LivesWindow origin.
 * Otherwise it opens the AskForLives window.
 */
using Models.Roots.Players.Social;
using SocialNetworks;
using TMPro;
using Windows.Auth;
using Zenject;

namespace Windows.Lives.Sections.WithFree
{
    public class LivesSectionWithFree : Section
    {
        [Inject] private SocialModel _socialModel;

        [UnityEngine.SerializeField] private tk2dUIItem _askButtonUiItem = null;

        protected override void Initialize()
        {
            base.Initialize();

            _askButtonUiItem.OnClick += OnAskButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _askButtonUiItem.OnClick -= OnAskButtonClick;
        }

        private void OnAskButtonClick()
        {
            // SocialNetworkId.None sends the player to log in rather than to ask friends. The
            // empty callback means nothing follows the Auth window from here.
            if (_socialModel.SocialNetworkId== SocialNetworkId.None)
            {
                WindowsManager.OpenWindow(WindowId.Auth, new AuthWindowParams(SocialLoginOrigin.LivesWindow,
                    true, () =>
                {

                }));                
            }
            else
            {
                WindowsManager.OpenWindow(WindowId.AskForLives);
            }
        }
    }
}
