/*
 * Fail stage of the login dialog: shows the icon of the network whose login failed. Its repeat
 * button fires a signal carrying that network, on which the window starts the login again.
 */
using SocialNetworks;
using UnityEngine;
using Windows.Auth.Signals;
using Zenject;

namespace Windows.Auth
{
    public class AuthWindowFailStage : AuthWindowStage
    {
        [Inject] private readonly FailStageRepeatButtonHasBeenClicked _failStageRepeatButtonHasBeenClicked;
        [SerializeField] private tk2dUIItem _repeatButtonUiItem;
        [SerializeField] private tk2dSprite _socialNetworkIconSprite;

        private StateParams _params;

        public override void Setup(Utils.State.IStateParams windowStateParams)
        {
            base.Setup(windowStateParams);
            // Any params other than StateParams, including null, throw before the icon is set.
            _params = windowStateParams as StateParams;
            if (_params == null)
            {
                throw new System.Exception("null params in auth window view fail stage");
            }
            _socialNetworkIconSprite.SetSprite(GetSocialNetworkIconName(_params.SocialNetworkId));
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Button wiring lives in Initialize and is undone in Dispose, apart from Setup.
            _repeatButtonUiItem.OnClick += OnRepeatButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _repeatButtonUiItem.OnClick -= OnRepeatButtonClick;
        }
        
        private static string GetSocialNetworkIconName(SocialNetworkId socialNetworkId)
        {
            // Builds the sprite name from the upper-cased enum name; for example,
            // SocialNetworkId.Vk gives icon_VK.
            return $"icon_{socialNetworkId.ToString().ToUpper()}";
        }

        private void OnRepeatButtonClick()
        {
            _failStageRepeatButtonHasBeenClicked.Fire(_params.SocialNetworkId);
        }
    }
}
