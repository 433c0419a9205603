/*
 * Process stage shown while a login runs. It fills its text with a localized connecting-to format
 * string and puts the localized network name into its placeholder.
 */
using System;
using SocialNetworks;
using TMPro;
using UnityEngine;
using Utils.State;

namespace Windows.Auth
{
    public class AuthWindowProcessStage : AuthWindowStage
    {
        [SerializeField] private TextMeshPro _textMesh;

        public override void Setup(IStateParams windowStateParams)
        {
            base.Setup(windowStateParams);
            var stateParams = windowStateParams as StateParams;
            if (stateParams == null)
            {
                throw new Exception("null params in auth window view process stage");
            }
            // The network name fills the format string's first placeholder; an unknown network
            // throws in GetSocialNetworkName.
            _textMesh.text = string.Format(Localizations.Localization.GetString(LocalizationStringId.AuthWindowConnectingTo), GetSocialNetworkName(stateParams.SocialNetworkId));
        }
    }
}
