/*
 * Shows one user's avatar. Setup stores the user id, shows the spinner and asks the shared
 * UsersAvatarsLoader for the picture. The reply arrives through UserAvatarHasBeenLoaded and
 * replaces the spinner with the texture or with the placeholder object. The loader fires one
 * signal for every requested avatar, so each instance keeps only replies for its own id.
 */
using SocialNetworks.Signals;
using Utils;
using UnityEngine;
using Zenject;

namespace SocialNetworks
{
	public class UserAvatar : MonoBeh
	{
		[Inject] private readonly UsersAvatarsLoader _usersAvatarsLoader;
		[Inject] private UserAvatarHasBeenLoaded _userAvatarHasBeenLoaded;

		[SerializeField] private Renderer _avatarRenderer;
		[SerializeField] private GameObject _dummyGameObject;
		[SerializeField] private GameObject _spinnerGameObject;
		private Texture2D _texture;

		private string _userId;
		private bool _isInitialized;

		public void Setup(string userId, string url)
		{
			_userId = userId;

			// Calling Initialize first makes sure the handler is subscribed before the load
			// starts. The _isInitialized guard stops repeated Setup calls from subscribing twice.
			Initialize();
			ResetObjects();

			_usersAvatarsLoader.LoadAvatar(url, _userId);
		}

		protected override void Initialize()
		{
			base.Initialize();

			if (_isInitialized)
			{
				return;
			}

			_isInitialized = true;
			_userAvatarHasBeenLoaded += OnUserAvatarHasBeenLoaded;
		}

		protected override void Dispose()
		{
			base.Dispose();

			_userAvatarHasBeenLoaded -= OnUserAvatarHasBeenLoaded;
		}

		private void ResetObjects()
		{
			_spinnerGameObject.SetActive(true);

			if (_dummyGameObject != null)
			{
				_dummyGameObject.SetActive(false);
			}

			_avatarRenderer.gameObject.SetActive(false);
		}

		private void OnUserAvatarHasBeenLoaded(string userId, Texture2D texture)
		{
			// Ignores replies for other users, and all replies before Setup has stored an id.
			// After a second Setup with a new id, a late reply for the old id is dropped.
			if (string.IsNullOrEmpty(_userId) || _userId != userId)
			{
				return;
			}

			_texture = texture;

			if (_texture != null)
			{
				// A new material is created for every texture that arrives for this user.
				_avatarRenderer.material = new Material(Shader.Find("tk2d/BlendVertexColor")) { mainTexture = texture };
				_avatarRenderer.gameObject.SetActive(true);
			}
			else if (_dummyGameObject != null)
			{
				_dummyGameObject.SetActive(true);
			}

			_spinnerGameObject.SetActive(false);
		}
	}
}
