/*
 * The base for friend windows. On Initialize it shows the friends group that matches the current
 * social network, either Facebook or VK. For any other network it closes itself. Subclasses can
 * override the group setup methods and the VK slot hook, which does nothing here.
 */
using Analytics.Main;
using Core;
using Social;
using UnityEngine;
using Zenject;

namespace Windows.Friends
{
    public abstract class BaseFriendsWindow : BaseWindow
    {
        [Inject] protected readonly ISocialController _socialController;
        [Inject] protected readonly IMainAnalyticsController _mainAnalyticsController;
        
        [SerializeField] protected FriendsType _friendsType;

        [SerializeField] protected VKFriendsGroup _vkGroup;
        [SerializeField] protected FBFriendsGroup _fbGroup;
        
        public override void Initialize(BaseWindowParams @params)
        {
            // The base setup must run first, because UpdateGroups may close the window again.
            base.Initialize(@params);

            UpdateGroups();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected virtual void UpdateGroups()
        {
            // Both groups are hidden first, so at most one is visible afterwards.
            _vkGroup.gameObject.SetActive(false);
            _fbGroup.gameObject.SetActive(false);

            var type = _socialController.GetCurrentType();

            switch (type)
            {
                case SocialNetworkType.Facebook:
                    InitializeFBGroup();
                    break;
                case SocialNetworkType.VK:
                    InitializeVKGroup();
                    break;
                default:
                    // No friends group exists for other networks, so the window closes at once.
                    _windowsController.CloseWindow(WindowType);
                    break;
            }
        }
        
        protected virtual void InitializeFBGroup()
        {
            _fbGroup.gameObject.SetActive(true);
        }
        
        protected virtual void InitializeVKGroup()
        {
            _vkGroup.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// An empty hook for subclasses that react to a VK friend being clicked.
        /// </summary>
        protected virtual void OnVkSlotClicked(string uid)
        {
            
        }
    }
}
