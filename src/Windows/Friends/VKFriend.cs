/*
 * One VK friend tile. It shows the capitalized first name and loads the avatar through the shared
 * AvatarController. It shows either an action button or a completed check. A click only passes the
 * uid to the callback, and unlike FBFriend it keeps no selection state. Avatar events are filtered
 * by uid and unsubscribed after a load or on disable.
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
    public class VKFriend : MonoBehaviour
    {
        [Inject] private AvatarController _avatarController;
        [Inject] private ISocialController _socialController;

        [SerializeField] private TextMeshController _name;
        [SerializeField] private GameObject _dummy;
        [SerializeField] private Renderer _photo;
        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _check;

        private SocialProfile _socialProfile;
        private Action<string> _callback;

        /// <summary>
        /// The tile's position in the pane, exposed through Index.
        /// </summary>
        private int _index;

        public int Index => _index;

        public string Uid => _socialProfile.Uid;

        public void Initialize(SocialProfile socialProfile, Action<string> callback, int index, bool isCompleted)
        {
            _index = index;

            _callback = callback;

            _socialProfile = socialProfile;
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            // The same conditions as in FBFriend decide whether to request a photo: logged in,
            // online, and a non-empty URL without ".gif".
            var isDummy = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable ||
                          string.IsNullOrEmpty(_socialProfile.PictureUrl) || _socialProfile.PictureUrl.Contains(".gif");
            
            _photo.gameObject.SetActive(false);

            // The dummy stays visible until OnAvatarLoaded swaps in the photo, so tiles with no
            // photo request keep it.
            _dummy.gameObject.SetActive(true);
            _photo.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            
            if (!isDummy)
            {
                if (!string.IsNullOrEmpty(_socialProfile.PictureUrl))
                {
                    _avatarController.LoadAvatar(_socialProfile.PictureUrl, _socialProfile.Uid, true);
                }
            }
            
            _name.SetText(_socialProfile.FirstName.FirstCharToUpper());
            
            // A completed friend shows the check instead of the button.
            _button.SetActive(!isCompleted);
            _check.SetActive(isCompleted);
        }
        
        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            // Every tile hears every avatar load, so anything for another uid is ignored.
            if (avatarData.Id != _socialProfile.Uid)
            {
                return;
            }
            
            if (_photo == null)
            {
                return;
            }
            
            _dummy.gameObject.SetActive(false);
            _photo.gameObject.SetActive(true);
            _photo.enabled = true;
            
            _photo.material.mainTexture = avatarData.Texture;
            
            // Stops listening once its own avatar has arrived.
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }
        
        private void OnDisable()
        {
            // Covers tiles that are disabled before the load finishes.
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
