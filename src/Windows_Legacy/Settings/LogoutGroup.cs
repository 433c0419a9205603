/*
 * Shows the logged-in profile with a logout button. Each enable resets the view, shows a
 * placeholder, starts loading the avatar from the cached social profile, and sets the network icon
 * and the name. The placeholder is swapped for the photo when the avatar controller reports a
 * loaded avatar; that subscription exists only while the object is enabled.
 */
using Avatar;
using Models;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Utils.Extensions;
using Windows_Legacy;
using Zenject;

namespace Windows_Legacy.Settings
{
    public class LogoutGroup : MonoBehaviour
    {
        #region Fields

        [Inject]
        private readonly ISocialController _socialController;

        [Inject]
        private readonly AvatarController _avatarController;

        [SerializeField]
        private Renderer _photo;

        [SerializeField]
        private GameObject _dummy;

        [SerializeField]
        private GameObject _spinner;

        [SerializeField]
        private GameObject _buttonGroup;

        [SerializeField]
        private tk2dSprite _socialIconSprite;

        [SerializeField]
        private TextMeshController _name;

        /// <summary>
        /// Start sets this and replays OnEnable, so the first OnEnable, which Unity runs before
        /// Start, returns early.
        /// </summary>
        private bool _isInjected = false;

        #endregion

        #region Mono

        private void Start()
        {
            _isInjected = true;
            OnEnable();
        }

        private void OnEnable()
        {
            if (!_isInjected)
            {
                return;
            }

            _buttonGroup.SetActive(true);
            _spinner.SetActive(false);

            _photo.gameObject.SetActive(false);
            _dummy.gameObject.SetActive(true);

            // Subscribing before LoadAvatar means a completion reported during that call is still
            // caught.
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            var data = _socialController.GetCurrentCashedSocialProfile();

            _avatarController.LoadAvatar(data.PictureUrl, data.Uid, false);

            _socialIconSprite.SetSprite(GetSocialSpriteName());
            _name.SetText(data.Name.FirstCharsToUpper());
        }

        private void OnDisable()
        {
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }

        #endregion

        #region Privates

        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            _dummy.gameObject.SetActive(false);
            _photo.gameObject.SetActive(true);

            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;
        }

        /// <summary>
        /// Swaps the buttons for a spinner; only the next OnEnable resets them.
        /// </summary>
        private void LogoutButtonClick()
        {
            _socialController.Logout();

            _buttonGroup.SetActive(false);
            _spinner.SetActive(true);
        }

        /// <summary>
        /// Fb, Ok and Vk map to their icons; any other type, Empty included, yields an empty sprite
        /// name.
        /// </summary>
        private string GetSocialSpriteName()
        {
            switch (_socialController.GetCurrentType())
            {
                case SocialNetworkId.Fb: return "icon_FB";
                case SocialNetworkId.Ok: return "icon_OK";
                case SocialNetworkId.Vk: return "icon_VK";
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
