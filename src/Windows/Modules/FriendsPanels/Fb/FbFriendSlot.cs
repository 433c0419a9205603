/*
 * List row for one friend, with a check mark that a click toggles. Setup binds the row to its data
 * and points Data.OnSelected at ChangeState. Selection changes made on the data, such as the
 * panel's select-all, therefore also update this row's check mark.
 */
using TMPro;
using SocialNetworks;
using Utils.UI.Scrolls.Infinite;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;

namespace Windows.Modules.FriendsPanels.Fb
{
    public class FbFriendSlot : InfiniteScrollSlot
    {
        public FbFriendSlotData Data { get; private set; }

        [SerializeField] private TextMeshPro _nameTextMesh;
        [SerializeField] private UserAvatar _userAvatar;
        [SerializeField] private tk2dUIItem _uiItem;
        [SerializeField] private GameObject _checkGameObject;

        public override void Setup(object data)
        {
            Data = (FbFriendSlotData) data;
            _nameTextMesh.text = Data.SocialProfile.Name;
            _userAvatar.Setup(Data.SocialProfile.Uid, Data.SocialProfile.PictureUrl);

            // Assignment replaces any earlier handler, so only the last row set up with this data
            // follows its changes.
            Data.OnSelected = ChangeState;
            _checkGameObject.SetActive(Data.IsSelected);
        }

        public void ChangeState(bool isSelected)
        {
            // Setting IsSelected calls OnSelected, which is this method again. The second call
            // finds the value unchanged in the setter, so the recursion stops.
            Data.IsSelected = isSelected;
            _checkGameObject.SetActive(isSelected);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnClick += OnClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnClick;
        }

        private void OnClick()
        {
            ChangeState(!Data.IsSelected);
        }
    }
}
