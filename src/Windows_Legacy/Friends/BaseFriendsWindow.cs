/*
 * Base for friends windows that show either the Facebook or the VK friends group, depending on
 * which social network the player is logged into. Both groups start hidden, and the one for the
 * current network is shown through virtual methods that subclasses can extend. Any other network
 * state, including no login, closes the window straight away.
 */
using UnityEngine;
using Zenject;
using Analytics_Legacy.Main;
using SocialNetworks;
using Social_Legacy;

namespace Windows_Legacy.Friends
{
    public abstract class BaseFriendsWindow : BaseWindow
    {
        [Inject]
        protected readonly ISocialController _socialController;
        [Inject] 
        protected readonly IMainAnalyticsController _mainAnalyticsController;
        [SerializeField]
        protected FriendsType _friendsType;
        [SerializeField] 
        protected VKFriendsGroup _vkGroup;
        [SerializeField] 
        protected FBFriendsGroup _fbGroup;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            UpdateGroups();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected virtual void UpdateGroups()
        {
            // Both groups are hidden first so that only the current network's group is left
            // visible.
            _vkGroup.gameObject.SetActive(false);
            _fbGroup.gameObject.SetActive(false);

            switch (_socialController.GetCurrentType())
            {
                case SocialNetworkId.Fb:
                    InitializeFBGroup();
                    break;
                case SocialNetworkId.Vk:
                    InitializeVKGroup();
                    break;
                default:
                    // For None, Ok or any other type, the window closes itself during Initialize.
                    WindowsManager.CloseWindow(WindowType, true);
                    return;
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
        /// An empty hook that subclasses can override to react to a VK friend slot being clicked.
        /// </summary>
        protected virtual void OnVkSlotClicked(string uid)
        {
            
        }
    }
}
