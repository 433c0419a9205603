/*
 * Renders one leaderboard slot and loads its avatar asynchronously. Zenject first calls the
 * PostInject Initialize to supply the avatar and social controllers, and callers then call
 * Initialize(index, data). The slot listens to the avatar controller's shared load event and keeps
 * only results whose Id matches its own. It stops listening once its avatar arrives or when it is
 * disabled.
 */
namespace Mitaro.TreasureHunters.Windows
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Avatar;
    using Social;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// One leaderboard slot: avatar or placeholder, score and, in FromLevelStartAndWinWindows
    /// mode, place, name and player or friend styling.
    /// </summary>
    public class TopPerson : MonoBehaviour
    {
        [SerializeField]
        private TopPersonMode _mode;

        [SerializeField]
        private Renderer _photo;

        [SerializeField]
        private tk2dSprite _dummy;

        [SerializeField]
        private TextMeshController _score;

        [SerializeField]
        private TextMeshController _place;

        [SerializeField]
        private TextMesh _placeTextMesh;

        [SerializeField]
        private GameObject _placeGroup;

        [SerializeField]
        private TextMeshController _name;

        [SerializeField]
        private tk2dSprite _placeSprite;

        [SerializeField]
        private tk2dSprite _border;

        [SerializeField]
        private List<SlotGraphicsData> _graphicsData = new List<SlotGraphicsData>();

        /// <summary>
        /// Set by the PostInject method; Initialize(index, data) and OnAvatarLoaded need it already
        /// set.
        /// </summary>
        private AvatarController _avatarController;
        private ISocialController _socialController;
        private TopPersonData _topPersonData;

        /// <summary>
        /// Longer names are cut to this many characters and followed by "...".
        /// </summary>
        private const int MAX_NAME_LENGTH = 9;

        private int _index;

        /// <summary>
        /// Zenject calls this after injection, before any caller runs Initialize(index, data).
        /// </summary>
        [PostInject]
        public void Initialize(AvatarController avatarController, ISocialController socialController)
        {
            _avatarController = avatarController;
            _socialController = socialController;
        }

        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// data must not be null. The index is the zero-based rank, shown plus one as the place.
        /// </summary>
        public void Initialize(int index, TopPersonData data)
        {
            _index = index;

            _topPersonData = data;

            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            _score.SetText(data.Score.ToString());

            // A placeholder replaces the photo when not logged in, offline, or without a usable
            // picture URL.
            var isDummy = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable
                          || string.IsNullOrEmpty(data.PictureUrl) || data.PictureUrl.Contains(".gif"); // НЕТ ПОДДЕРЖКИ GIF

            _photo.gameObject.SetActive(!isDummy);
            _dummy.gameObject.SetActive(isDummy);

            if (isDummy)
            {
                var dummyName = "avatar_man";
                _dummy.SetSprite(dummyName);
            }
            else
            {
                if (!string.IsNullOrEmpty(data.PictureUrl))
                {
                    // The loaded texture comes back through OnAvatarLoaded, matched against
                    // data.Id.
                    _avatarController.LoadAvatar(data.PictureUrl, data.Id, isHighQuality: true);
                }
            }

            if (_mode == TopPersonMode.FromLevelStartAndWinWindows)
            {
                if (_placeGroup != null)
                {
                    // The place group is shown only for indexes 0, 1 and 2, meaning places 1 to 3.
                    _placeGroup.SetActive(index < 3);
                }

                var isPlayer = data.PersonType == TopPersonType.Player;
                // Player and friend styles are chosen by IsPlayer, so _graphicsData needs one
                // entry for each.
                var graphicsData = _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);

                _place.SetText((index + 1).ToString());
                _placeTextMesh.color = graphicsData.PositionTextColor;

                if (!string.IsNullOrEmpty(data.Name))
                {
                    // Example: "treasurehunter" has 14 characters, becomes "treasureh..." and then
                    // "Treasureh..." after title-casing in the current culture.
                    var name = data.Name.Length > MAX_NAME_LENGTH ? data.Name.Remove(MAX_NAME_LENGTH) + "..." : data.Name;
                    name = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(name);
                    _name.SetText(name);
                }
                else
                {
                    _name.SetText(string.Empty);
                }

                _placeSprite.SetSprite(graphicsData.PositionBackSpriteName);
                _border.SetSprite(graphicsData.BorderSpriteName);
            }
        }

        private SlotGraphicsData GetGraphicsData(bool isPlayer)
        {
            return _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
        }

        /// <summary>
        /// All slots share the load event, so results for other ids are ignored; a destroyed photo
        /// is skipped as well. On a match the texture is applied and the slot stops listening.
        /// </summary>
        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            if (avatarData.Id != _topPersonData.Id)
            {
                return;
            }

            if (_photo == null)
            {
                return;
            }

            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;

            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }

        private void OnDisable()
        {
            // The null check covers a slot that is disabled before injection has supplied the
            // controller.
            if (_avatarController != null)
            {
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            }
        }

        /// <summary>
        /// Styling for one person type, picked by IsPlayer: border sprite, place text color and
        /// place background sprite.
        /// </summary>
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
