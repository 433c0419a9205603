/*
 * Draws one row of a friends top: the score and avatar, plus, in FromLevelStartAndWinWindows mode,
 * the rank, a shortened name and player-or-friend graphics. The controllers arrive through the
 * PostInject Initialize, which must run before the data Initialize. The avatar loads
 * asynchronously through the shared AvatarController event; the row keeps only the texture whose
 * id matches its own data, then stops listening.
 */
using UnityEngine;
using System;
using Avatar;
using Zenject;
using System.Collections.Generic;
using System.Linq;
using Social;
using SocialApi.Responses;

namespace Windows
{
    public class TopPerson : MonoBehaviour
    {

        /// <summary>
        /// Names longer than this are cut to this many characters and an ellipsis is added.
        /// </summary>
        private const int MAX_NAME_LENGTH = 9;

        [Serializable]
        private class SlotGraphicsData
        {
            /// <summary>
            /// Chooses the entry for player rows or friend rows. _graphicsData needs one of each,
            /// because a missing entry gives null and the mode branch then throws.
            /// </summary>
            public bool IsPlayer;
            public string BorderSpriteName;
            public Color PositionTextColor;
            public string PositionBackSpriteName;
        }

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

        private AvatarController _avatarController;
        private ISocialController _socialController;
        private TopPersonData _topPersonData;
        private int _index;

        public int Index
        {
            get { return _index; }
        }

        public void Initialize(int index, TopPersonData data)
        {
            _index = index;
            _topPersonData = data;

            _avatarController.OnAvatarLoaded += OnAvatarLoaded;

            _score.SetText(data.Score.ToString());

            // The placeholder is used when the player is not signed in, is offline, has no picture
            // address, or the address contains .gif.
            var showDummyIcon = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable
                || string.IsNullOrEmpty(data.PictureUrl) || data.PictureUrl.Contains(".gif");

            _photo.gameObject.SetActive(!showDummyIcon);
            _dummy.gameObject.SetActive(showDummyIcon);

            if (showDummyIcon)
            {
                var spriteName = "avatar_man";
                _dummy.SetSprite(spriteName);
            }
            else if (!string.IsNullOrEmpty(data.PictureUrl))
            {
                // Loading is asynchronous; the texture arrives in OnAvatarLoaded.
                _avatarController.LoadAvatar(data.PictureUrl, data.Id, true);
            }

            if (_mode == TopPersonMode.FromLevelStartAndWinWindows)
            {
                if (_placeGroup != null)
                {
                    // The rank badge group is shown only for the first three places.
                    _placeGroup.SetActive(index < 3);
                }

                var isPlayer = data.PersonType == TopPersonType.Player;
                var graphicsData = _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
                // The rank is one-based, so index 0 shows 1.
                _place.SetText((index + 1).ToString());
                _placeTextMesh.color = graphicsData.PositionTextColor;

                if (!string.IsNullOrEmpty(data.Name))
                {
                    // A 12-character name becomes its first 9 characters plus "...", and is then
                    // title-cased with the current thread's culture.
                    var currentName = data.Name.Length > MAX_NAME_LENGTH ? data.Name.Remove(MAX_NAME_LENGTH) + "..." : data.Name;
                    currentName = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(currentName);
                    _name.SetText(currentName);
                }
                else
                {
                    _name.SetText(string.Empty);
                }
                _placeSprite.SetSprite(graphicsData.PositionBackSpriteName);
                _border.SetSprite(graphicsData.BorderSpriteName);
            }
        }

        [PostInject]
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
            // Every row receives every avatar load, so results for other ids are ignored.
            if (avatarData.Id != _topPersonData.Id)
            {
                return;
            }

            // Unity's null check also catches a renderer that has been destroyed.
            if (_photo == null)
            {
                return;
            }

            _photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;

            // Stops listening once its own avatar has arrived.
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }

        private void OnDisable()
        {
            // Guards against a disable that happens before the PostInject Initialize has set the
            // controller.
            if (_avatarController != null)
            {
                _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            }
        }

    }

}
