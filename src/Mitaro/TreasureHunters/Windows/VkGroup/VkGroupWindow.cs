/*
 * Offers two buttons that open VK community pages, labelled by whether the user already belongs to
 * each one. Membership is queried through the VK adapter when the window initializes and again
 * after a successful VK login. Opening a page needs a network connection and a VK session; without
 * a login it shows a spinner, blocks closing and starts a VK login, and the login callback
 * restores the view.
 */
using System;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Social.Integration;
using JsonObject;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.VkGroup
{
	public class VkGroupWindow : BaseWindow
	{
		private const string OFFICIAL_GROUP_URL = "http://vk.com/vkgames";
		private const string TH_GROUP_URL = "https://vk.com/treasure_hunters_game";

		[Inject] private ISocialController _socialController;
		[Inject] private IIntegrationController _integrationController;

		[SerializeField] private TextMeshController _thButtonText;
		[SerializeField] private TextMeshController _officialButtonText;
		[SerializeField] private GameObject _group;
		[SerializeField] private GameObject _spinner;
		
		/// <summary>
		/// Both flags stay false until a Done response reports membership, so a failed query leaves
		/// the non-member label.
		/// </summary>
		private bool _isThGroupMember;
		private bool _isOfficialGroupMember;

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
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}
			
			// When logged in with another network, a ConfirmSocial window for VK opens instead of
			// the page.
			if (_socialController.IsLogined())
			{
				if (_socialController.GetCurrentType() == SocialNetworkType.VK)
				{
					Application.OpenURL(url);
				}
				else
				{
					_windowsController.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocial.ConfirmSocialWindowParams(SocialNetworkType.VK));
				}
			}
			else
			{
				StartIndication();
				_socialController.Login(SocialNetworkType.VK, null, false);
			}
		}

		private void StartIndication ()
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
			VKMobileAdapter vkAdapter = _integrationController.GetVkModileAdapter();
			
			// The two queries run independently; each callback refreshes both labels, so their
			// order of arrival does not matter.
			vkAdapter.PerformIsMember(OFFICIAL_GROUP_URL, OnOfficialGroupMemberFinished);
			vkAdapter.PerformIsMember(TH_GROUP_URL, OnThGroupMemberFinished);
		}

		private void OnOfficialGroupMemberFinished(HttpResponse res)
		{
			var type = res.Type;
			switch (type)
			{
				case HttpResponseType.Done:
					// The body is parsed as JSON and an integer "response" of 1 marks membership;
					// other response types keep the previous flag but still refresh the labels.
					JSON json = new JSON(res.www.text);
					_isOfficialGroupMember = json.ToInt("response") == 1;
					break;
			}
			
			UpdateButtonText();
		}
		
		private void OnThGroupMemberFinished(HttpResponse res)
		{
			var type = res.Type;
			switch (type)
			{
				case HttpResponseType.Done:
					JSON json = new JSON(res.www.text);
					_isThGroupMember = json.ToInt("response") == 1;
					break;
			}
			
			UpdateButtonText();
		}

		private void UpdateButtonText()
		{
			_thButtonText.SetText(!_isThGroupMember ? "Вступить" : "Перейти");
			_officialButtonText.SetText(!_isOfficialGroupMember ? "Вступить" : "Перейти");
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{
			// A code of 10 is success; the spinner is removed and closing allowed either way, but
			// membership is checked again only on success.
			bool isSuccess = loginResponse.Code == 10;
			FinishIndication(isSuccess);
			
			if (!isSuccess)
			{
				return;
			}
			
			CheckGroups();
		}
    }
}
