/*
 * Window with two VK group buttons. On open, it asks the VK mobile adapter whether the player
 * belongs to each group and labels each button to match. A click opens the group link when logged
 * into VK, or asks to confirm VK when logged into another network. When not logged in at all, it
 * starts a VK login behind a spinner, with closing blocked until the result arrives. A successful
 * login runs the membership checks again. Login results are handled from Initialize until OnClose.
 */
using Social;
using Social.Integration;
using UnityEngine;
using Windows.ConfirmSocial;
using Zenject;
using IntegrationData.HttpUtils;

namespace Windows.VkGroup
{
	public class VkGroupWindow : BaseWindow
	{
		/// <summary>
		/// Each group URL is both opened on click and passed to the membership query.
		/// </summary>
		private const string OFFICIAL_GROUP_URL = "http://vk.com/vkgames";
		private const string TH_GROUP_URL = "https://community.example/game_group";

		[Inject]
		private ISocialController _socialController;

		[Inject]
		private IIntegrationController _integrationController;

		[SerializeField]
		private TextMeshController _thButtonText;

		[SerializeField]
		private TextMeshController _officialButtonText;

		[SerializeField]
		private GameObject _group;

		[SerializeField]
		private GameObject _spinner;

		/// <summary>
		/// Both flags start false and stay false when a query fails, so the button keeps the
		/// non-member label.
		/// </summary>
		private bool _isThGroupMember;
		private bool _isOfficialGroupMember;

		public override void Initialize(BaseWindowParams @params)
		{
			// Paired with the unsubscribe in OnClose. A second Initialize without OnClose in
			// between would add the handler twice.
			_socialController.OnLoginFinished += OnSocialLoginFinished;
			base.Initialize(@params);
			_group.SetActive(true);
			CheckGroups();
		}

		public override void OnClose()
		{
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
			base.OnClose();
		}

		private void OfficialGroupButtonClick()
		{
			OpenGroup(OFFICIAL_GROUP_URL);
		}

		private void GameGroupButtonClick()
		{
			OpenGroup(TH_GROUP_URL);
		}

		private void OpenGroup(string url)
		{
			// No network: open the no-internet window and do nothing else.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

			if (_socialController.IsLogined())
			{
				if (_socialController.GetCurrentType() == SocialNetworkType.VK)
				{
					Application.OpenURL(url);
				}
				else
				{
					_windowsController.OpenWindow(
						WindowType.ConfirmSocial,
						new ConfirmSocialWindowParams(SocialNetworkType.VK));
				}
				return;
			}

			// Not logged in: the buttons are swapped for a spinner and closing is blocked until
			// OnSocialLoginFinished. After login the link is not opened; only the memberships are
			// checked again.
			StartIndication();
			_socialController.Login(SocialNetworkType.VK, null);
		}

		private void StartIndication()
		{
			_isUserCanCloseWindow = false;

			_group.SetActive(false);
			_spinner.SetActive(true);
		}

		/// <summary>
		/// The value argument is ignored. Any login result restores the buttons and lets the user
		/// close the window again.
		/// </summary>
		private void FinishIndication(bool value)
		{
			_isUserCanCloseWindow = true;

			_group.SetActive(true);
			_spinner.SetActive(false);
		}

		/// <summary>
		/// Both queries are sent at once. Each reply redraws both labels, so the text can change
		/// twice.
		/// </summary>
		private void CheckGroups()
		{
			var mobileAdapter = _integrationController.GetVkModileAdapter();
            mobileAdapter.PerformIsMember(OFFICIAL_GROUP_URL, OnOfficialGroupMemberFinished);
            mobileAdapter.PerformIsMember(TH_GROUP_URL, OnThGroupMemberFinished);
		}

		/// <summary>
		/// A successful reply sets the flag when its JSON field "response" equals 1. Any other
		/// reply type keeps the previous value.
		/// </summary>
		private void OnOfficialGroupMemberFinished(HttpResponse res)
		{
			switch (res.Type)
			{
				case HttpResponseType.Success:
					var data = new JsonObject.JSON(res.www.text);
					_isOfficialGroupMember = data.ToInt("response") == 1;
					break;
				default:
					break;
			}

			UpdateButtonText();
		}

		private void OnThGroupMemberFinished(HttpResponse res)
		{
			switch (res.Type)
			{
				case HttpResponseType.Success:
					var data = new JsonObject.JSON(res.www.text);
					_isThGroupMember = data.ToInt("response") == 1;
					break;
				default:
					break;
			}

			UpdateButtonText();
		}

		private void UpdateButtonText()
		{
			_thButtonText.SetText(_isThGroupMember ? "Перейти" : "Вступить");
			_officialButtonText.SetText(_isOfficialGroupMember ? "Перейти" : "Вступить");
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{
			// Only AccessGranted counts as success. On failure the spinner still goes away, but
			// the memberships are not checked again.
			var success = loginResponse.Code == (int)ResponseCodes.AccessGranted;
			FinishIndication(success);
			if (!success)
			{
				return;
			}
			CheckGroups();
		}
	}
}
