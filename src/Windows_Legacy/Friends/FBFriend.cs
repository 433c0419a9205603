/*
 * A list entry for one social friend that shows a capitalised, shortened first name, shows either
 * a placeholder or the friend's avatar photo, and toggles a check mark when clicked. Initialize
 * stores the profile and callback, subscribes to the avatar controller's load event and asks for
 * the picture. OnAvatarLoaded accepts only the texture for this profile's Uid. Initialize must run
 * before any click or load event, since both read the stored profile.
 */
using Avatar;
using DG.Tweening;
using Social_Legacy;
using SocialNetworks.Adapters.SocialUtils;
using Ticket;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Extensions;
using Zenject;
using Text = UnityEngine.UI.Text;

namespace Windows_Legacy.Friends
{
    public class FBFriend : MonoBehaviour {

        /// <summary>
        /// Символический лимит длины ника
        /// </summary>
        private const int NAME_LENGTH = 9;

        public bool IsSelected => _isActive;

        [Inject]
        private readonly AvatarController _avatarController;
        [Inject]
        private readonly ISocialController _socialController;

        [SerializeField]
        private TextMeshController _name;
        [SerializeField]
        private GameObject _dummy;
        [SerializeField]
        private Renderer _photo;
        [SerializeField]
        private GameObject _check;

        private SocialProfile _socialProfile;
        private System.Action<string> _callback;

        /// <summary>
        /// Starts true, so a new entry reports IsSelected until Switch runs, even though Initialize
        /// never sets the check mark to match.
        /// </summary>
        private bool _isActive = true;

        public void Initialize(SocialProfile socialProfile, System.Action<string> callback)
        {
            _callback = callback;
            _socialProfile = socialProfile;

            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            // When not logged in, offline, without a picture URL, or with a URL containing ".gif",
            // only the placeholder shows and no avatar is requested.
            var isHidden = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(_socialProfile.PictureUrl) || _socialProfile.PictureUrl.Contains(".gif");

            _photo.gameObject.SetActive(false);
            _dummy.gameObject.SetActive(isHidden);
            _photo.transform.localScale = new Vector3(0.55f, 0.55f,1f);

            if (!isHidden && !string.IsNullOrEmpty(_socialProfile.PictureUrl))
            {
                _avatarController.LoadAvatar(_socialProfile.PictureUrl, _socialProfile.Uid, true);
            }
            
            // For example, a name like "alexander" becomes "Alexander" and is then cut to at most
            // NAME_LENGTH (9) characters.
            _name.SetText(_socialProfile.FirstName.FirstCharToUpper().CutToLength(NAME_LENGTH));
        }
        /// <summary>
        /// Переключить выделение выноски
        /// </summary>
        public void Switch()
        {
            Switch(!_isActive);
        }

        /// <summary>
        /// Переключить выделение выноски
        /// </summary>
        public void Switch(bool value)
        {
            _isActive = value;
            _check.SetActive(value);
        }

        /// <summary>
        /// Загружена иконка
        /// </summary>
        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            // The event is raised for every avatar load, so textures meant for other entries are
            // skipped by comparing Id with Uid.
            if (avatarData.Id != _socialProfile.Uid)
                return;

            if (_photo == null)
                return;

            _photo.gameObject.SetActive(true);
            _dummy.gameObject.SetActive(false);

            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;

            // Unsubscribing after the first match stops later loads from replacing the photo.
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }
        private void OnDisable()
        {
            // Only Initialize subscribes, so once disabled the entry gets no photo unless
            // Initialize runs again.
            if (_avatarController != null)
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }

        private void OnClick()
        {
            // The callback runs before Switch, so during it IsSelected still holds the state from
            // before the click.
            _callback?.Invoke(_socialProfile.Uid);
            Switch();
        }
    }
}
