/*
 * Window offering two VK community pages, labelling each button as join or go according to whether
 * the player is already a member. Membership of both pages is queried when the window opens and
 * again after each successful VK login. Opening a page needs connectivity and a VK session. A
 * session on another network leads to a confirmation window. With no session, a VK login starts, a
 * spinner replaces the buttons, and closing is blocked until the login finishes.
 */
using IntegrationData;
using IntegrationData.HttpUtils;
using JsonObject;
using UnityEngine;
using Zenject;
using Social;
using Social.Integration;

namespace Windows
{
	public class VkGroupWindow : BaseWindow
	{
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

		private bool _isThGroupMember;
		private bool _isOfficialGroupMember;

		private const string OFFICIAL_GROUP_URL = "http://vk.com/vkgames";
		private const string TH_GROUP_URL = "https://social.example/vk-game-group";

		public override void Initialize(BaseWindowParams @params)
		{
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
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(global::WindowType.NoInternet, null);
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
					_windowsController.OpenWindow(global::WindowType.ConfirmSocial,
						new ConfirmSocialWindowParams(SocialNetworkType.VK));
				}
			}
			else
			{
				// After a successful login the page is not opened; the player clicks again once
				// membership has been rechecked.
				StartIndication();
				_socialController.Login(SocialNetworkType.VK, null, false);
			}
		}
		
		private void StartIndication()
		{
			_isUserCanCloseWindow = false;
			_group.SetActive(false);
			_spinner.SetActive(true);
		}

		private void FinishIndication(bool value)
		{
			_isUserCanCloseWindow = true;
			_group.SetActive(true);
			_spinner.SetActive(false);
		}

		private void CheckGroups()
		{
			var modile = _integrationController.GetVkModileAdapter();
			// Both queries run independently and each callback redraws both labels, so whichever
			// finishes first shows its result right away.
			modile.PerformIsMember(OFFICIAL_GROUP_URL, OnOfficialGroupMemberFinished);
			modile.PerformIsMember(TH_GROUP_URL, OnThGroupMemberFinished);
		}

		private void OnOfficialGroupMemberFinished(HttpResponse res)
		{
			HttpResponseType type = res.Type;
			switch (type)
			{
				case HttpResponseType.HRT_SUCCESS:
				{
					var json = new JSON(res.www.text);
					// A "response" value of 1 means member; any other value clears the flag.
					_isOfficialGroupMember = json.ToInt("response") == 1;
				}
					break;
				default:
					// A failed request leaves the flag at its previous value, which is false until
					// a check succeeds.
					break;
			}

			UpdateButtonText();
		}

		private void OnThGroupMemberFinished(HttpResponse res)
		{
			HttpResponseType type = res.Type;
			switch (type)
			{
				case HttpResponseType.HRT_SUCCESS:
				{
					var json = new JSON(res.www.text);
					_isThGroupMember = json.ToInt("response") == 1;
				}
					break;
				default:
					break;
			}

			UpdateButtonText();
		}

		private void UpdateButtonText()
		{
			// The first label is shown to members and the second to non-members.
			_thButtonText.SetText(_isThGroupMember ? "Перейти" : "Вступить");
			_officialButtonText.SetText(_isOfficialGroupMember ? "Перейти" : "Вступить");
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{
			bool success = loginResponse.Code == LoginCode.Success;
			FinishIndication(success);
			// A failed login only restores the buttons and does not recheck membership.
			if (!success) return;

			CheckGroups();
		}
	}
}
