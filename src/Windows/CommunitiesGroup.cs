/*
 * Lets the player reach the game's community page on a chosen social network, showing the button
 * set for the current language. A click checks connectivity, then opens the page, asks to confirm
 * a switch of network, or starts a login and shows a spinner. When that login succeeds, the player
 * either gets a coin reward window whose close action reopens the page, or is sent straight to the
 * page.
 */
using System;
using UnityEngine;
using Zenject;

namespace Windows
{
	public class CommunitiesGroup : MonoBehaviour
	{
		[Inject] 
		private readonly IWindowsController _windowsController;

		[Inject]
		private readonly ISocialController _socialController;

		[SerializeField]
		private GameObject _ruButtonsGroup;

		[SerializeField]
		private GameObject _enButtonsGroup;

		[SerializeField] 
		private GameObject _spinner;

		private bool _isInjected;

		/// <summary>
		/// OnEnable runs before Start on first activation, so the flag holds it off until then and
		/// Start replays it once; later activations run it directly.
		/// </summary>
		private void Start()
		{
			_isInjected = true;
			OnEnable();
		}

		private void OnEnable()
		{
			if (!_isInjected) return;
			SwitchButtonsGroup(true);
			_spinner.SetActive(false);
			_socialController.OnLoginFinished += OnSocialLoginFinished;
		}

		private void OnDisable()
		{
			// Removing a handler that was never added has no effect in C#, so this also works when
			// OnEnable returned early.
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
		}

		private void FbButtonClick()
		{
			OpenSocialGroup(SocialNetworkType.Facebook);
		}

		private void OkButtonClick()
		{
			OpenSocialGroup(SocialNetworkType.OK);
		}

		private void VkButtonClick()
		{
			OpenSocialGroup(SocialNetworkType.VK);
		}

		private void OpenSocialGroupForCurrentSocial()
		{
			OpenSocialGroup(_socialController.GetCurrentType());
		}
		
		private void OpenSocialGroup(SocialNetworkType socialType)
		{
			if (socialType == SocialNetworkType.None)
			{
				return;
			}
			
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);

				return;
			}

			if (_socialController.IsLogined())
			{
				if (_socialController.GetCurrentType() == socialType)
				{
					switch (socialType)
					{
						case SocialNetworkType.Facebook:
							Application.OpenURL("https://social.example/fb-game-page");
							break;
						case SocialNetworkType.OK:
							Application.OpenURL("http://social.example/ok-game-group");
							break;
						case SocialNetworkType.VK:
							_windowsController.OpenWindow(WindowType.VkGroup, null);
							break;
					}
				}
				else
				{
					_windowsController.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocialWindowParams(socialType));
				}
			}
			else
			{
				_socialController.Login(socialType, null, false);

				SwitchButtonsGroup(false);
				_spinner.SetActive(true);
			}
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{	
			if (loginResponse.Code == LoginCode.Success)
			{
				if (loginResponse.RewardToken)
				{
					_windowsController.OpenWindow(WindowType.Reward,
						new RewardWindowParams(RewardType.Coins, 1000, OpenSocialGroupForCurrentSocial));
				}
				else
				{
					OpenSocialGroup(loginResponse.Type);
				}
			} 

			SwitchButtonsGroup(true);
			_spinner.SetActive(false);
		}

		private void SwitchButtonsGroup(bool value)
		{
			 // Passing false hides both sets; true shows only the set matching the current
			 // language, so any other language shows neither.
			 _ruButtonsGroup.SetActive(value && LanguageController.CurrentLanguage == LangType.RU);
			 _enButtonsGroup.SetActive(value && LanguageController.CurrentLanguage == LangType.EN);
		}
	}
}
