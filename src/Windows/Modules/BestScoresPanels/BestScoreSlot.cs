/*
 * Fills one leaderboard row from a BestScoreSlotData. It looks the row's Uid up among the social
 * model's app friends and falls back to the player's own profile, then writes the name, score,
 * one-based place and avatar. Rows that belong to the player get the leader sprites and a
 * different place-text color from friends' rows.
 */
using System.Linq;
using TMPro;
using Models.Roots.Players.Social;
using SocialNetworks;
using Utils;
using Utils.UI.Scrolls.Infinite;
using Zenject;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;

namespace Windows.Modules.BestScoresPanels
{
    public class BestScoreSlot : InfiniteScrollSlot
    {
        public BestScoreSlotData Data { get; private set; }

        [Inject]
        private SocialModel _socialModel;

        [SerializeField] private TextMeshPro _nameTextMesh;
        [SerializeField] private UserAvatar _userAvatar;
        [SerializeField] private TextMeshPro _scoreTextMesh;
        [SerializeField] private TextMeshPro _placeTextMesh;
        [SerializeField] private tk2dSprite _placeSprite;
        [SerializeField] private tk2dSprite _avatarBorder;
        [SerializeField] private GameObject _placeGameObject;

        public override void Setup(object data)
        {
            Data = (BestScoreSlotData) data;

            // App friends are searched first, and the own profile only when no friend has this
            // Uid. If neither matches, Setup returns before touching any widget.
            bool isMyData = false;
            SocialProfile profile = _socialModel.AppFriends.FirstOrDefault(f => f.Uid == Data.Data.Uid);
            
            if (profile == null)
            {
                if (Data.Data.Uid == _socialModel.Profile.Uid)
                {
                    isMyData = true;
                    profile = _socialModel.Profile;
                }
                else return;
            }

            _nameTextMesh.text = profile.FirstName;
            _scoreTextMesh.text = Data.Data.Score.ToString();
            // Place is zero-based, so Place 0 prints "1". The place object below is active only
            // for places 0 to 2, which are the first three rows.
            _placeTextMesh.text = (Data.Place + 1).ToString();
            _placeGameObject.SetActive(Data.Place <= 2);
            _userAvatar.Setup(profile.Uid, profile.PictureUrl);
            _placeSprite.SetSprite(isMyData ? "bg_place_leader" : "bg_place_user");
            _avatarBorder.SetSprite(isMyData ? "border_leader" : "frame_user");
            _placeTextMesh.color = isMyData ? new Color32(0, 82, 100, 255) : new Color32(180, 109, 73, 255);
        }
    }
}
