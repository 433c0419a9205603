/*
 * Base for request panels. UpdateGroups hides both friend lists, then shows and initializes the
 * Facebook or VK list for the current network. Any other network closes the request window. VK
 * slot clicks and the Facebook send button reach subclasses through the virtual hooks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using Social;

namespace Windows {
    public class RequestGroup : MonoBehaviour
    {
        [Inject] protected readonly ISocialController _socialController;
        [Inject] protected readonly IAnalyticsController _analyticsController;
        [Inject] protected readonly IWindowsController _windowsController;
        
        [SerializeField] protected FriendsType _friendsType;
        [SerializeField] protected VKFriendsGroup _vkGroup;
        [SerializeField] protected FBFriendsGroup _fbGroup;

        public virtual void Initialize(BaseRequestGroupParams @params) {
        }

        protected void UpdateGroups() {
            // Both lists are hidden first, so at most one stays visible.
            _vkGroup.gameObject.SetActive(false);
            _fbGroup.gameObject.SetActive(false);
            switch (_socialController.GetCurrentType()) {
                case SocialNetworkType.Facebook:
                    InitializeFBGroup();
                    break;
                case SocialNetworkType.VK:
                    InitializeVKGroup();
                    break;
                default:
                    _windowsController.CloseWindow(WindowType.Request, changeTimeScale: true);
                    break;
            }
        }

        /// <summary>
        /// The serialized Facebook group is cast to FBFriendsGroupForRequest to set its friend type
        /// and preselect all friends.
        /// </summary>
        protected void InitializeFBGroup() {
            _fbGroup.gameObject.SetActive(true);
            (_fbGroup as FBFriendsGroupForRequest).Initialize(_friendsType);
        }

        /// <summary>
        /// Passes OnVKSlotClick to the VK list, so each slot click reaches the subclass override
        /// with that friend's uid.
        /// </summary>
        protected void InitializeVKGroup() {
            _vkGroup.gameObject.SetActive(true);
            (_vkGroup as VKFriendsGroupForRequest).Initialize(_friendsType, OnVKSlotClick);
        }

        protected virtual void OnVKSlotClick(string uid) {
        }

        protected virtual void OnFBSendButtonClick() {
        }
    }
}
