/*
 * Base for the request panels. UpdateGroups shows the friend list of the current social network
 * and routes its events to the virtual handlers that subclasses override. Facebook and VK each get
 * their own group; any other network closes the Request window.
 */
using Analytics.Main;
using Social;
using UnityEngine;
using Windows.Friends;
using Zenject;

namespace Windows.Request
{
	public class RequestGroup : MonoBehaviour
	{
		[Inject] protected readonly ISocialController _socialController;
		[Inject] protected readonly IMainAnalyticsController _mainAnalyticsController;
		[Inject] protected readonly IWindowsController _windowsController;

		[SerializeField] protected FriendsType _friendsType;
		[SerializeField] protected VKFriendsGroup _vkGroup;
		[SerializeField] protected FBFriendsGroup _fbGroup;

		public virtual void Initialize(BaseRequestGroupParams @params)
		{
		}

		protected void UpdateGroups()
		{
			// Both groups are hidden first, so only the current network's group ends up visible.
			_vkGroup.gameObject.SetActive(false);
			_fbGroup.gameObject.SetActive(false);
			switch (_socialController.GetCurrentType())
			{
				case SocialNetworkType.Facebook:
					InitializeFBGroup();
					break;
				case SocialNetworkType.VK:
					InitializeVKGroup();
					break;
				default:
					_windowsController.CloseWindow(WindowType.Request, true, true);
					break;
			}
		}

		/// <summary>
		/// The serialized Facebook group must be an FBFriendsGroupForRequest, because the cast is
		/// used without a null check.
		/// </summary>
		protected void InitializeFBGroup()
		{
			_fbGroup.gameObject.SetActive(true);
			(_fbGroup as FBFriendsGroupForRequest).Initialize(_friendsType);
		}

		/// <summary>
		/// The VK group must be a VKFriendsGroupForRequest; its slot clicks reach OnVKSlotClick
		/// with the friend's uid.
		/// </summary>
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
