/*
 * Shows the logged-in player's name, network icon and avatar in settings and offers a logout
 * button. OnEnable resets the view to a placeholder picture, subscribes to avatar loading and
 * requests the avatar for the cached profile. OnAvatarLoaded then swaps in the photo, and logging
 * out hides the button behind a spinner.
 */
using Avatar;
using Social;
using UnityEngine;
using Zenject;

namespace Windows.Settings
{
    public class LogoutGroup : MonoBehaviour
    {
        [Inject] private readonly ISocialController _socialController;
        [Inject] private readonly AvatarController _avatarController;

        #region inspector variables
        [SerializeField] private Renderer _photo;
        [SerializeField] private GameObject _dummy;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private GameObject _buttonGroup;
        [SerializeField] private tk2dSprite _socialIconSprite;
        [SerializeField] private TextMeshController _name;
        #endregion

        private bool _isInjected;

        /// <summary>
        /// Unity runs OnEnable before Start, so the first activation is replayed from here and
        /// later ones run directly.
        /// </summary>
        private void Start()
        {
            _isInjected = true;
            OnEnable();
        }

        private void OnEnable()
        {
            if (!_isInjected)
                return;
            
            _buttonGroup.SetActive(true);
            _spinner.SetActive(false);
            _photo.gameObject.SetActive(false);
            _dummy.gameObject.SetActive(true);
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            SocialProfile socialProfile = _socialController.GetCurrentCashedSocialProfile();
            _avatarController.LoadAvatar(socialProfile.PictureUrl, socialProfile.Uid, false);
            _socialIconSprite.SetSprite(GetSocialSpriteName());
            _name.SetText(StringExtensions.FirstCharsToUpper(socialProfile.Name));
        }

        private void OnDisable()
        {
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }

        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            _dummy.gameObject.SetActive(false);
            _photo.gameObject.SetActive(true);
            _photo.enabled = true;
            // Renderer.material gives this renderer its own material instance, so the texture does
            // not change other renderers using the shared material.
            _photo.material.mainTexture = avatarData.Texture;
        }

        private void LogoutButtonClick()
        {
            // Nothing here brings the button back; the next OnEnable does, once the object is
            // disabled and enabled again.
            _socialController.Logout(null);
            _buttonGroup.SetActive(false);
            _spinner.SetActive(true);
        }

        private string GetSocialSpriteName()
        {
            switch (_socialController.GetCurrentType())
            {
                case SocialNetworkType.Facebook:
                    return "icon_FB";
                case SocialNetworkType.OK:
                    return "icon_OK";
                case SocialNetworkType.VK:
                    return "icon_VK";
                default:
                    // Any other network type yields an empty sprite name.
                    return string.Empty;
            }
        }
    }
}
