/*
 * Base for a request panel that shows the current social network's friend list and sends requests
 * to it. Subclasses call UpdateGroups from Initialize. They override the VK slot handler and the
 * Facebook send handler.
 */
using Analytics_Legacy.Main;
using Social_Legacy;
using SocialNetworks;
using UnityEngine;
using Windows_Legacy.Friends;
using Zenject;

namespace Windows_Legacy.Request
{
	public class RequestGroup : MonoBehaviour
	{
		[Inject]
		protected readonly ISocialController _socialController;
		[Inject]
		protected readonly IMainAnalyticsController  _mainAnalyticsController;
		
		[SerializeField] protected FriendsType _friendsType;
		
		[SerializeField] protected VKFriendsGroup _vkGroup;
		[SerializeField] protected FBFriendsGroup _fbGroup;

		public virtual void Initialize(BaseRequestGroupParams @params)
		{
			
		}

		/// <summary>
		/// Both lists are hidden first so only the current network's list stays visible. Any
		/// network other than Facebook or VK closes the request window.
		/// </summary>
		protected void UpdateGroups()
		{
			_vkGroup.gameObject.SetActive(false);
			_fbGroup.gameObject.SetActive(false);
			var type = _socialController.GetCurrentType();
			switch (type)
			{
				case SocialNetworkId.Fb:
					{
						InitializeFBGroup();
						break;
					}
				case SocialNetworkId.Vk:
					{
						InitializeVKGroup();
						break;
					}
				default:
					{
						WindowsManager.CloseWindow(WindowType.Request, true);
						break;
					}
			}
		}

		/// <summary>
		/// The serialized list must be the request subclass, because the result of the cast is used
		/// directly.
		/// </summary>
		protected void InitializeFBGroup()
		{
			_fbGroup.gameObject.SetActive(true);
			(_fbGroup as FBFriendsGroupForRequest).Initialize(_friendsType);
		}

		protected void InitializeVKGroup()
		{
			_vkGroup.gameObject.SetActive(true);
			(_vkGroup as VKFriendsGroupForRequest).Initialize(_friendsType, OnVKSlotClick);
		}

		protected virtual void OnVKSlotClick(string uid)
		{
			
		}

		protected virtual void OnFBSendButtonClick()
		{
			
		}
	}
}
