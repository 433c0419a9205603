/*
 * One friend slot with a name, an avatar and a selection check mark. Initialize stores the profile
 * and click callback, shows a placeholder and requests the avatar from the shared
 * AvatarController. That controller's load event is filtered by uid, and the handler is removed
 * once this avatar arrives or the slot is disabled. A click reports the uid and flips the
 * selection.
 */
using System;
using UnityEngine;
using Zenject;

namespace Windows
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
        
        
        /// <summary>
        /// Slots start selected, so IsSelected is true until Switch(false) is called.
        /// </summary>
        private bool _isActive = true;
    
        public bool IsSelected => _isActive;
        
        public void Initialize(SocialProfile socialProfile, Action<string> callback)
        {
            _callback = callback;
            _socialProfile = socialProfile;
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            
            // The placeholder stays when the user is not logged in, is offline, or the URL is
            // empty or points to a .gif; the avatar is requested only otherwise.
            bool needToLoadDummy = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable
                                                                  || string.IsNullOrEmpty(_socialProfile.PictureUrl) || _socialProfile.PictureUrl.Contains(".gif");

            _photo.gameObject.SetActive(false);
            _dummy.gameObject.SetActive(needToLoadDummy);
            // The photo stays hidden until its texture arrives.
            _photo.transform.localScale = new Vector3(0.55f, 0.55f, 1f);
            if (!needToLoadDummy && !string.IsNullOrEmpty(_socialProfile.PictureUrl))
            {
                _avatarController.LoadAvatar(_socialProfile.PictureUrl, _socialProfile.Uid);
            }
            _name.SetText(_socialProfile.FirstName.FirstCharToUpper());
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
            // The event fires for every avatar load, so this slot ignores other uids and a
            // renderer that is already destroyed.
            if (avatarData.Id != _socialProfile.Uid) return;
            if (_photo == null) return;
        
            _photo.gameObject.SetActive(true);
            _dummy.gameObject.SetActive(false);
            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }
        
        private void OnDisable()
        {
            if (_avatarController != null)
            {
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            }
        }
        
        private void OnClick()
        {
            // The uid goes to the callback before the local check mark flips.
            _callback?.Invoke(_socialProfile.Uid);
            Switch();
        }
    }
}
