/*
 * Shows the logged-in player's social profile with name, network icon and an avatar that loads
 * over a placeholder, plus a logout button. Logging out is requested through a published event,
 * and the button group is replaced by a spinner.
 */
using UnityEngine;
using Zenject;
using Avatar;
using Social;

namespace Windows
{
	public class LogoutGroup : MonoBehaviour
	{
		[Inject]
		private readonly ISocialController _socialController;

		[Inject]
		private readonly AvatarController _avatarController;

		[SerializeField]
		private Renderer _photo;

		[SerializeField]
		private GameObject _dummy;

		[SerializeField]
		private GameObject _spinner;

		[SerializeField]
		private GameObject _buttonGroup;

		[SerializeField]
		private tk2dSprite _socialIconSprite;

		[SerializeField]
		private TextMeshController _name;

		private bool _isInjected;

		private void Start()
		{
			_isInjected = true;
			OnEnable();
		}

		private void OnEnable()
		{
			// Injection is only assumed done once Start has run, so activations before that are
			// skipped.
			if (!_isInjected) return;

			_buttonGroup.SetActive(true);
			_spinner.SetActive(false);

			// The placeholder shows until OnAvatarLoaded swaps in the photo; the handler is
			// attached before LoadAvatar, so a load that completes immediately is still caught.
			_photo.gameObject.SetActive(false);
			_dummy.gameObject.SetActive(true);

			_avatarController.OnAvatarLoaded += OnAvatarLoaded;

			var profile = _socialController.GetCurrentCashedSocialProfile();
			_avatarController.LoadAvatar(profile.PictureUrl, profile.Uid, false);

			_socialIconSprite.SetSprite(GetSocialSpriteName());
			_name.SetText(profile.Name.FirstCharsToUpper());
		}

		private void OnDisable()
		{			
			_avatarController.OnAvatarLoaded -= OnAvatarLoaded;
		}

		private void OnAvatarLoaded(LoadedAvatarData avatarData)
		{
			_dummy.gameObject.SetActive(false);
			_photo.gameObject.SetActive(true);

			_photo.enabled = true;
			_photo.material.mainTexture = avatarData.Texture;
		}

		private void LogoutButtonClick()
		{
			EventPublisher.Publish(new Events.SocialLogoutRequested());
			_buttonGroup.SetActive(false);
			_spinner.SetActive(true);
		}

		private string GetSocialSpriteName()
		{
			switch (_socialController.GetCurrentType())
			{
				case SocialNetworkType.Facebook:
					return "icon_FB";
				case SocialNetworkType.OK:
					return "icon_OK";
				case SocialNetworkType.VK:
					return "icon_VK";
			}
			// Networks other than the three listed yield an empty sprite name.
			return string.Empty;
		}
	}
}
