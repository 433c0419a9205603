/*
 * Shows one social friend as a list entry with a capitalised first name, a placeholder or loaded
 * photo, and a check mark for selection. Initialize stores the profile and callback, subscribes to
 * the avatar controller's loaded event, and asks for the picture only when login, network and URL
 * allow. OnAvatarLoaded applies only this profile's avatar, swaps the placeholder for the photo
 * and unsubscribes. OnDisable also unsubscribes. OnClick reports the uid through the callback,
 * then flips the selection.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Avatar;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;
using System;

namespace Mitaro.TreasureHunters.Windows.Friends
{
    public class FBFriend : MonoBehaviour
    {
        [Inject] private readonly AvatarController _avatarController;
        [Inject] private readonly ISocialController _socialController;

        [SerializeField] private TextMeshController _name;
        [SerializeField] private GameObject _dummy;
        [SerializeField] private Renderer _photo;

        [SerializeField] private GameObject _check;

        private SocialProfile _socialProfile;
        private Action<string> _callback;
        private const int NAME_LENGTH = 9;

        /// <summary>
        /// The entry counts as selected until Switch is first called.
        /// </summary>
        private bool _isActive = true;
        public bool IsSelected => _isActive;


        public void Initialize(SocialProfile socialProfile, Action<string> callback)
        {
            _callback = callback;
            _socialProfile = socialProfile;
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            // The placeholder is used when the user is not logged in, there is no network, the URL
            // is empty, or the URL contains ".gif".
            bool isDummy = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable ||
                           string.IsNullOrEmpty(_socialProfile.PictureUrl) || _socialProfile.PictureUrl.Contains(".gif");
            // The photo stays hidden until OnAvatarLoaded brings its texture.
            _photo.gameObject.SetActive(false);
            _dummy.gameObject.SetActive(isDummy);
            _photo.transform.localScale = new Vector3(0.55f, 0.55f, 1);
            
            if (!isDummy && !string.IsNullOrEmpty(_socialProfile.PictureUrl))
            {
                _avatarController.LoadAvatar(_socialProfile.PictureUrl, _socialProfile.Uid, true);
            }
            _name.SetText(_socialProfile.FirstName.FirstCharToUpper().CutToLength(NAME_LENGTH));
        }

        public void Switch()
        {
            Switch(!_isActive);
        }

        public void Switch(bool value)
        {
            _isActive = value;
            _check.SetActive(value);
        }

        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            // Avatars whose Id differs from this profile's Uid are ignored, so several entries can
            // listen at once.
            if (avatarData.Id != _socialProfile.Uid)
            {
                return;
            }

            // A destroyed Unity object compares equal to null, so a late event does not touch it.
            if (_photo == null)
            {
                return;
            }
            
            _photo.gameObject.SetActive(true);
            _dummy.gameObject.SetActive(false);
            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;
            // The entry detaches after its own avatar arrives, so later loads do not reapply it.
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }

        private void OnDisable()
        {
            if (_avatarController != null)
            {
                // Once detached, the entry is not subscribed again when re-enabled. Only a new
                // Initialize call subscribes it.
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            }
        }

        private void OnClick()
        {
            // The callback gets the uid before the selection flips.
            _callback?.Invoke(_socialProfile.Uid);
            Switch();

        }
    }
}
