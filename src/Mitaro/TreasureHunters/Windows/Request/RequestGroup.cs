/*
 * Base for a request panel that picks a VK or Facebook friend list by the current social network.
 * UpdateGroups hides both lists, then shows and initializes the one for the active network, and it
 * closes the request window when neither applies. Subclasses override the slot-click and
 * send-button hooks.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Windows.Friends;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Analytics.Main;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Request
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
			_vkGroup.gameObject.SetActive(false);
			_fbGroup.gameObject.SetActive(false);

			SocialNetworkType type = _socialController.GetCurrentType();
			switch (type)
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
		/// Requires _fbGroup to be an FBFriendsGroupForRequest, because it is cast to that type to
		/// pass the friends type.
		/// </summary>
		protected void InitializeFBGroup()
		{
			_fbGroup.gameObject.SetActive(true);
			

			(_fbGroup as FBFriendsGroupForRequest).Initialize(_friendsType);
		}

		/// <summary>
		/// Also hands OnVKSlotClick to the VK list, so subclass overrides receive each clicked
		/// friend's id.
		/// </summary>
		protected void InitializeVKGroup()
		{
			_vkGroup.gameObject.SetActive(true);
	

            
			(_vkGroup as VKFriendsGroupForRequest).Initialize(_friendsType, 
            
            
			                                                  OnVKSlotClick);
		}

		protected virtual void OnVKSlotClick(string uid)
		{

		}

		protected virtual void OnFBSendButtonClick()
		{

		}

	}
}
