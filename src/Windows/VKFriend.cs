/*
 * VK friend slot showing a name, an avatar, and either an action button or a check mark for a
 * completed entry. Initialize stores the profile, index and callback, then subscribes to the
 * shared avatar event. That event is filtered by uid, and the handler is removed when the avatar
 * arrives or the slot is disabled. A click only reports the uid; no state changes here.
 */
using System;
using UnityEngine;
using Zenject;
using Avatar;
using Social;

namespace Windows
{
    public class VKFriend : MonoBehaviour
    {
        [Inject] private AvatarController _avatarController;
        [Inject] private ISocialController _socialController;

        [SerializeField] private TextMeshController _name;
        [SerializeField] private GameObject _dummy;
        [SerializeField] private Renderer _photo;
        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _check;

        private Action<string> _callback;

        private int _index;

        public int Index => _index;

        public string Uid => _socialProfile.Uid;
        
        private SocialProfile _socialProfile;

        public void Initialize(SocialProfile socialProfile, Action<string> callback, int index, bool isCompleted)
        {
            _index = index;
            _callback = callback;
            _socialProfile = socialProfile;
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            
            // The placeholder stays when the user is not logged in, is offline, or the URL is
            // empty or points to a .gif; the avatar is requested only otherwise.
            bool needToLoadDummy = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable
                                                                  || string.IsNullOrEmpty(_socialProfile.PictureUrl) || _socialProfile.PictureUrl.Contains(".gif");

            _photo.gameObject.SetActive(false);
            // Unlike FBFriend, this slot shows the placeholder in every case until an avatar
            // arrives.
            _dummy.gameObject.SetActive(true);
            _photo.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            if (!needToLoadDummy && !string.IsNullOrEmpty(_socialProfile.PictureUrl))
            {
                _avatarController.LoadAvatar(_socialProfile.PictureUrl, _socialProfile.Uid);
            }
            _name.SetText(_socialProfile.FirstName.FirstCharToUpper());
            // The button and the check are exclusive, and completed entries show only the check.
            _button.SetActive(!isCompleted);
            _check.SetActive(isCompleted);
        }

        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            // Loads for other uids are ignored, as is a renderer that is already destroyed.
            if (avatarData.Id != _socialProfile.Uid) return;
            if (_photo == null) return;
        
            _dummy.gameObject.SetActive(false);
            _photo.gameObject.SetActive(true);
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
            _callback?.Invoke(_socialProfile.Uid);
        }
    }
}
