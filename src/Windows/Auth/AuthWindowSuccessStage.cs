/*
 * Success stage of the login dialog: shows a localized connected message naming the network, and
 * its OK button fires a signal on which the window closes itself. Button handlers are attached in
 * Initialize and removed in Dispose. Setup only fills the text from StateParams and throws when
 * they are missing or of another type.
 */
using System;
using SocialNetworks;
using TMPro;
using UnityEngine;
using Utils.State;
using Windows.Auth.Signals;
using Zenject;

namespace Windows.Auth
{
    public class AuthWindowSuccessStage : AuthWindowStage
    {
        [Inject] private readonly SuccessStageOkButtonHasBeenClicked _successStageOkButtonHasBeenClicked;
        [SerializeField] private tk2dUIItem _okButtonUiItem;
        [SerializeField] private TextMeshPro _textMesh;

        public override void Setup(IStateParams windowStateParams)
        {
            base.Setup(windowStateParams);
            var stateParams = windowStateParams as StateParams;
            if (stateParams == null)
            {
                throw new Exception("null params in auth window view success stage");
            }
            // The network here is the social model's current one, as passed in by AuthWindow on
            // success.
            _textMesh.text = string.Format(Localizations.Localization.GetString(LocalizationStringId.AuthWindowConnected), GetSocialNetworkName(stateParams.SocialNetworkId));
        }

        protected override void Initialize()
        {
            base.Initialize();
            _okButtonUiItem.OnClick += OnOkButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _okButtonUiItem.OnClick -= OnOkButtonClick;
        }

        private void OnOkButtonClick()
        {
            _successStageOkButtonHasBeenClicked.Fire();
        }
    }
}
