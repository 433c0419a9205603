/*
 * Settings section for the social account. When the model reports a login, it shows the profile
 * name, avatar and network icon, and it offers a logout button. The logout-started signal swaps
 * the content for a spinner. The logout-finished signal restores the content and deactivates the
 * whole section. Subscriptions made in Initialize are removed in Dispose.
 */
using System;
using Models.Roots.Players.Social;
using SocialNetworks;
using SocialNetworks.Signals;
using TMPro;
using UnityEngine;
using Utils;
using Zenject;

namespace Windows.Settings
{
    public class Social : MonoBeh
    {
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private readonly ISocialLoginer _socialLoginer;
        [Inject] private LogoutProcessHasBeenFinished _logoutProcessHasBeenFinished;
        [Inject] private LogoutProcessHasBeenStarted _logoutProcessHasBeenStarted;
        [SerializeField] private tk2dUIItem _logoutButtonUiItem;
        [SerializeField] private TextMeshPro _nameTextMesh;
        [SerializeField] private UserAvatar _userAvatar;
        [SerializeField] private GameObject _contentGameObject;
        [SerializeField] private GameObject _spinnerGameObject;
        [SerializeField] private tk2dSprite _socialNetworkIconSprite;

        protected override void Initialize()
        {
            _logoutButtonUiItem.OnClick += OnLogoutButtonClick;
            _logoutProcessHasBeenStarted += OnLogoutProcessHasBeenStarted;
            _logoutProcessHasBeenFinished += OnLogoutProcessHasBeenFinished;

            // When not logged in, the name, avatar and icon keep their prefab values.
            if (_socialModel.IsLogined())
            {
                _nameTextMesh.text = _socialModel.Profile.Name;
                _userAvatar.Setup(_socialModel.Profile.Uid, _socialModel.Profile.PictureUrl);
                _socialNetworkIconSprite.SetSprite(GetSocialNetworkIconName(_socialModel.SocialNetworkId));
            }
        }

        protected override void Dispose()
        {
            _logoutButtonUiItem.OnClick -= OnLogoutButtonClick;
            _logoutProcessHasBeenStarted -= OnLogoutProcessHasBeenStarted;
            _logoutProcessHasBeenFinished -= OnLogoutProcessHasBeenFinished;
        }

        private void OnLogoutButtonClick()
        {
            // The argument is null, so the outcome is seen only through the logout signals.
            _socialLoginer.Logout(null);
        }

        private void EnableContent(bool value)
        {
            _contentGameObject.SetActive(value);
            _spinnerGameObject.SetActive(!value);
        }

        private void OnLogoutProcessHasBeenStarted()
        {
            EnableContent(false);
        }

        private void OnLogoutProcessHasBeenFinished()
        {
            EnableContent(true);
            // Content is re-enabled before the section is hidden, so a later activation shows
            // content rather than the spinner.
            SetActive(false);
        }

        private static string GetSocialNetworkIconName(SocialNetworkId socialNetworkId)
        {
            // Upper-cases the network enum name and adds an icon_ prefix; for example, a member
            // named Vk maps to icon_VK.
            return $"icon_{socialNetworkId.ToString().ToUpper()}";
        }
    }
}
