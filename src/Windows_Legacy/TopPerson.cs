/*
 * Fills one leaderboard slot from TopPersonData. The [Inject] method must set the avatar and
 * social controllers before the data Initialize runs. The data Initialize subscribes to the shared
 * avatar-loaded event and either shows a placeholder sprite or starts an avatar download. In
 * FromLevelStartAndWinWindows mode it also styles the slot by whether it belongs to the player.
 * OnAvatarLoaded applies the matching texture and unsubscribes, and OnDisable also unsubscribes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Avatar;
using Social_Legacy;
using UnityEngine;
using Zenject;

namespace Windows_Legacy
{
    /// <summary>
    /// One leaderboard slot that shows a score, a photo or placeholder, and in
    /// FromLevelStartAndWinWindows mode the place number, a shortened name and player-specific
    /// styling.
    /// </summary>
    public class TopPerson : MonoBehaviour
    {
        /// <summary>
        /// Names longer than this keep their first 9 characters plus an ellipsis.
        /// </summary>
        private const int MAX_NAME_LENGTH = 9;
        
        [SerializeField] private TopPersonMode _mode;
        [SerializeField] private Renderer _photo;
        [SerializeField] private tk2dSprite _dummy;
        [SerializeField] private TextMeshController _score;
        [SerializeField] private TextMeshController _place;
        [SerializeField] private TextMesh _placeTextMesh;
        [SerializeField] private GameObject _placeGroup;
        [SerializeField] private TextMeshController _name;
        [SerializeField] private tk2dSprite _placeSprite;
        [SerializeField] private tk2dSprite _border;
        private AvatarController _avatarController;
        private ISocialController _socialController;
        [SerializeField] private List<SlotGraphicsData> _graphicsData = new List<SlotGraphicsData>();
        
        private TopPersonData _topPersonData;
        
        private int _index;
        public int Index { get { return _index; } }

        public void Initialize(int index, TopPersonData data)
        {
            _index = index;
            _topPersonData = data;
            
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            _score.SetText(data.Score.ToString());

            // True means the placeholder is shown and nothing loads: this happens when logged out,
            // when offline, with no picture URL, or with a URL containing ".gif".
            bool needToLoad = _socialController.IsLogined() == false ||
                              Application.internetReachability == NetworkReachability.NotReachable ||
                              string.IsNullOrEmpty(data.PictureUrl) ||
                              data.PictureUrl.Contains(".gif");

            _photo.gameObject.SetActive(!needToLoad);
            _dummy.gameObject.SetActive(needToLoad);
            
            if (needToLoad)
            {
                string nextBonusIconName = "avatar_man";
                _dummy.SetSprite(nextBonusIconName);
            }
            else if(string.IsNullOrEmpty(data.PictureUrl) == false)
            {
                // The texture is applied later in OnAvatarLoaded, matched by data.Id.
                _avatarController.LoadAvatar(data.PictureUrl, data.Id, true);
            }

            if (_mode == TopPersonMode.FromLevelStartAndWinWindows)
            {
                if (_placeGroup != null)
                {
                    // Place badges show only for the top three slots, indexes 0 to 2.
                    _placeGroup.SetActive(index < 3);
                }
                
                bool isPlayer = data.PersonType == TopPersonType.Player;
                // _graphicsData needs an entry for both player and non-player slots; otherwise
                // slotGraphicsData is null and the next lines throw.
                SlotGraphicsData slotGraphicsData = _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);

                // Places display one-based, so index 0 shows 1.
                _place.SetText((index + 1).ToString());
                _placeTextMesh.color = slotGraphicsData.PositionTextColor;

                if (string.IsNullOrEmpty(data.Name) == false)
                {
                    // For example, "abcdefghijkl" (12 characters) becomes "abcdefghi...", and
                    // title case under the current thread culture then gives "Abcdefghi...".
                    string name = data.Name.Length > MAX_NAME_LENGTH
                        ? data.Name.Remove(MAX_NAME_LENGTH) + "..."
                        : data.Name;
                    name = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(name);
                    _name.SetText(name);
                }
                else
                {
                    _name.SetText(string.Empty);
                }

                _placeSprite.SetSprite(slotGraphicsData.PositionBackSpriteName);
                _border.SetSprite(slotGraphicsData.BorderSpriteName);
            }
        }

        [Inject]
        public void Initialize(AvatarController avatarController, ISocialController socialController)
        {
            _avatarController = avatarController;
            _socialController = socialController;
        }

        private SlotGraphicsData GetGraphicsData(bool isPlayer)
        {
            return _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
        }

        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            // Every slot listens to the same controller event, so results for other ids are
            // ignored.
            if (avatarData.Id != _topPersonData.Id)
                return;

            // The texture is skipped when the photo renderer is missing, and the subscription then
            // stays until OnDisable.
            if (_photo == null)
                return;
            
            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;
            
            // After the first matching avatar, the slot stops listening.
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }
        
        private void OnDisable()
        {
            if (_avatarController != null)
            {
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            }
        }

        [System.Serializable]
        private class SlotGraphicsData
        {
            public bool IsPlayer;
            public string BorderSpriteName;
            public Color PositionTextColor;
            public string PositionBackSpriteName;
        }
    }
}
