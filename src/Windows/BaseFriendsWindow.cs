/*
 * Base for windows that show a friend list from the logged-in social network. On initialization it
 * hides both the VK and Facebook groups and activates the one matching the current network through
 * overridable hooks. If the network is neither, the window closes itself. Subclasses override the
 * hooks to add their own group setup.
 */
using UnityEngine;
using Zenject;
using Social;

namespace Windows
{
    public abstract class BaseFriendsWindow : BaseWindow
    {
        [Inject] 
        protected readonly ISocialController _socialController;
        
        [Inject] 
        protected readonly IAnalyticsController _analyticsController;
        
        [SerializeField] 
        protected FriendsType _friendsType;
        
        [SerializeField] 
        protected VKFriendsGroup _vkGroup;
        
        [SerializeField] 
        protected FBFriendsGroup _fbGroup;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            // Group selection runs on every Initialize, so a reopened window reflects the network
            // that is current at that moment.
            UpdateGroups();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected virtual void UpdateGroups()
        {
            // Both groups start hidden so that only the matching one, if any, ends up visible.
            _vkGroup.gameObject.SetActive(false);
            _fbGroup.gameObject.SetActive(false);
            SocialNetworkType socialType = _socialController.GetCurrentType();
            switch (socialType)
            {
                case SocialNetworkType.Facebook:
                    InitializeFBGroup();
                    break;
                case SocialNetworkType.VK:
                    InitializeVKGroup();
                    break;
                // Any other network, including OK and NULL, has no friends group here, so the
                // window closes itself.
                default:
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

        protected virtual void OnVkSlotClicked(string uid)
        {
            
        }
    }
}
