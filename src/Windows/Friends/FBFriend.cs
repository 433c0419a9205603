/*
 * One selectable Facebook friend tile. Initialize sets the capitalized first name, cut to 9
 * characters, and asks the shared AvatarController to load the photo. It shows a dummy image until
 * the photo arrives or when no photo can be used. A click passes the friend's uid to the callback
 * and flips the check mark. The tile unsubscribes from avatar events after its own avatar loads or
 * when it is disabled.
 */
using System;
using Avatar;
using Core;
using Social;
using UnityEngine;
using UnityEngine.Rendering;
using Zenject;

namespace Windows.Friends
{
    public class FBFriend : MonoBehaviour
    {
        /// <summary>
        /// The first name is cut to this length, after its first letter is capitalized.
        /// </summary>
        private const int NAME_LENGTH = 9;

        [Inject] private readonly AvatarController _avatarController;
        [Inject] private readonly ISocialController _socialController;
        
        [SerializeField] private TextMeshController _name;
        [SerializeField] private GameObject _dummy;
        [SerializeField] private Renderer _photo;
        [SerializeField] private GameObject _check;

        private SocialProfile _socialProfile;
        private Action<string> _callback;
        
        /// <summary>
        /// Starts selected, so a new tile reports IsSelected true until Switch changes it.
        /// </summary>
        private bool _isActive = true;

        public bool IsSelected => _isActive;

        public void Initialize(SocialProfile socialProfile, Action<string> callback)
        {
            _callback = callback;
            
            _socialProfile = socialProfile;
            // The avatar event is shared by all tiles, so OnAvatarLoaded filters it by uid.
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            // The dummy is used when the user is not logged in, when offline, when there is no
            // picture URL, or when the URL contains ".gif".
            var isDummy = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable ||
                          string.IsNullOrEmpty(_socialProfile.PictureUrl) || _socialProfile.PictureUrl.Contains(".gif");
            
            _photo.gameObject.SetActive(false);

            _dummy.gameObject.SetActive(isDummy);
            // Facebook tiles scale the photo to 0.55 of its size, while VK tiles use 0.8.
            _photo.transform.localScale = new Vector3(0.55f, 0.55f, 1f);
            
            if (!isDummy)
            {
                if (!string.IsNullOrEmpty(_socialProfile.PictureUrl))
                {
                    _avatarController.LoadAvatar(_socialProfile.PictureUrl, _socialProfile.Uid, true);
                }
            }
            
            _name.SetText(_socialProfile.FirstName.FirstCharToUpper().CutToLength(NAME_LENGTH));
        }
        
        public void Switch()
        {
            Switch(!_isActive);
        }
        
        /// <summary>
        /// Sets the selection and the check mark together, so they never disagree.
        /// </summary>
        public void Switch(bool value)
        {
            _isActive = value;
            _check.SetActive(value);
        }
        
        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            // Ignores avatars loaded for other tiles, since every tile hears every load.
            if (avatarData.Id != _socialProfile.Uid)
            {
                return;
            }
            
            // Unity's overloaded == also catches a renderer that has been destroyed.
            if (_photo == null)
            {
                return;
            }
            
            _photo.gameObject.SetActive(true);
            _dummy.gameObject.SetActive(false);
            _photo.enabled = true;
            
            _photo.material.mainTexture = avatarData.Texture;
            
            // Unsubscribes only after its own avatar arrives, so later loads for other uids stop
            // reaching this tile.
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }
        
        private void OnDisable()
        {
            // Covers tiles that are disabled before their avatar arrives.
            if (_avatarController != null)
            {
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            }
        }
        
        private void OnClick()
        {
            // The callback receives the uid first, and the tile then flips its own check mark.
            _callback?.Invoke(_socialProfile.Uid);
            Switch();
        }
    }
}
