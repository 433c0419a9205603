/*
 * Scroll slot for one Vk friend. Setup takes its data from the infinite scroll, shows the friend's
 * name and avatar, and applies the stored state. A click fires the click signal with the slot
 * itself, so a section can send the request and drive the slot's state.
 */
using SocialNetworks.Adapters.SocialUtils;
using Sounds;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.UI.Scrolls.Infinite;
using Windows.Modules.FriendsPanels.Vk.Signals;
using Zenject;

namespace Windows.Modules.FriendsPanels.Vk
{
    public class VkFriendSlot : InfiniteScrollSlot
    {
        [Inject] private VkFriendSlotButtonHasBeenClicked _vkFriendSlotButtonHasBeenClicked;

        [SerializeField] private TextMeshPro _nameTextMesh;
        [SerializeField] private SocialNetworks.UserAvatar _userAvatar;
        [SerializeField] private tk2dUIItem _uiItem;

        [SerializeField] private GameObject _buttonGameObject;
        [SerializeField] private GameObject _checkGameObject;
        [SerializeField] private GameObject _crossGameObject;
        [SerializeField] private GameObject _spinnerGameObject;

        public VkFriendSlotData Data { get; private set; }

        /// <summary>
        /// The data must be a VkFriendSlotData; any other type makes the cast throw.
        /// </summary>
        public override void Setup(object data)
        {
            Data = (VkFriendSlotData) data;
            _nameTextMesh.text = Data.SocialProfile.Name;
            _userAvatar.Setup(Data.SocialProfile.Uid, Data.SocialProfile.PictureUrl);

            // The state is kept in Data as well as on screen, so setting the slot up again with
            // the same data shows that friend's progress again.
            ChangeState(Data.VkSlotState);
        }

        /// <summary>
        /// Writes the state into Data when bound and shows only the indicator matching it; for
        /// example, Fail shows the cross and hides the button, check and spinner. Unset indicator
        /// objects are skipped, so a prefab may leave any of them empty.
        /// </summary>
        public void ChangeState(VkSlotState vkSlotState)
        {
            if (Data != null)
                Data.VkSlotState = vkSlotState;

            if (_buttonGameObject != null)
                _buttonGameObject.SetActive(vkSlotState == VkSlotState.ReadyToDo);

            if (_checkGameObject != null)
                _checkGameObject.SetActive(vkSlotState == VkSlotState.Success);

            if (_crossGameObject != null)
                _crossGameObject.SetActive(vkSlotState == VkSlotState.Fail);

            if (_spinnerGameObject != null)
                _spinnerGameObject.SetActive(vkSlotState == VkSlotState.InProcess); 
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
            // The slot passes itself, not just its data, so the handler can call ChangeState on
            // it.
            _vkFriendSlotButtonHasBeenClicked.Fire(this);
        }
    }
    
    public class VkFriendSlotData
    {
        public readonly SocialProfile SocialProfile;
        /// <summary>
        /// Starts at ReadyToDo, so a new slot shows its button.
        /// </summary>
        public VkSlotState VkSlotState = VkSlotState.ReadyToDo;

        public VkFriendSlotData(SocialProfile socialProfile)
        {
            SocialProfile = socialProfile;
        }
    }
}
