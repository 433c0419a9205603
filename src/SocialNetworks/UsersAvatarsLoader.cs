/*
 * Loads avatars in coroutines and reports each result through UserAvatarHasBeenLoaded with the
 * user id and a texture, or null when no image can be had. It tries a PNG cache under
 * persistentDataPath/avatars first. Otherwise it downloads the image with a three-second limit and
 * writes each successful download back to the cache.
 */
using System;
using System.Collections;
using System.IO;
using Internets;
using Models.Roots.Players.Social;
using SocialNetworks.Signals;
using Utils.Extensions.Coroutines;
using UnityEngine;

namespace SocialNetworks
{
	public class UsersAvatarsLoader
	{
		private readonly SocialModel _socialModel;
		private readonly UserAvatarHasBeenLoaded _userAvatarHasBeenLoaded;

		public UsersAvatarsLoader(UserAvatarHasBeenLoaded userAvatarHasBeenLoaded,
			SocialModel socialModel)
		{
			_userAvatarHasBeenLoaded = userAvatarHasBeenLoaded;
			_socialModel = socialModel;
		}

		public void LoadAvatar(string url, string userId)
		{
			CoLoadAvatar(url, userId).Execute(ExecutingSpace.Global);
		}

		private IEnumerator CoLoadAvatar(string url, string id)
		{
			// A GIF URL gets a null result at once, with no cache lookup or download.
			if (IsGif(url))
			{
				_userAvatarHasBeenLoaded.Fire(id, null);
				yield break;
			}

			var prefix = _socialModel.SocialNetworkId.ToString();
			// The cache name joins the network enum name and the user id: network Vk and id "123"
			// give avatars/Vk123.png. This keeps equal ids on different networks apart.
			var path = Application.persistentDataPath + "/avatars/" + prefix + id + ".png";

			// Any exception while creating the folder or reading the cache is swallowed, and the
			// code goes on to the download.
			try
			{
				if (!Directory.Exists(Application.persistentDataPath + "/avatars"))
				{
					Directory.CreateDirectory(Application.persistentDataPath + "/avatars");
				}

				if (File.Exists(path))
				{
					byte[] bytes;
					using (var f = new FileStream(path, FileMode.Open))
					{
						bytes = new byte[f.Length];
						f.Read(bytes, 0, (int)f.Length);
					}
					
					// LoadImage resizes the texture to the image's own dimensions, so the 100x100
					// size is only a starting value.
					var texture = new Texture2D(100, 100, TextureFormat.RGBA32, false);
					texture.LoadImage(bytes);

					_userAvatarHasBeenLoaded.Fire(id, texture);
					yield break;
				}
			}
			catch (Exception)
			{
				// ignored
			}

			if (!Internet.IsConnected())
			{
				_userAvatarHasBeenLoaded.Fire(id, null);
				yield break;
			}

			var www = new WWW(url);

			var timer = 0f;
			const float lifetime = 3f;
			
			// Checks the request once per frame until it finishes or about three seconds of frame
			// time have passed.
			while (timer < lifetime && !www.isDone)
			{
				yield return new WaitForEndOfFrame();
				timer += Time.deltaTime;
			}

			// A timeout reports null rather than waiting longer.
			if (timer >= lifetime)
			{
				_userAvatarHasBeenLoaded.Fire(id, null);
				yield break;
			}

			Texture2D downloaded = null;
			// The download counts only when there is no error text and the texture is non-null. If
			// writing the cache fails, the texture is still reported.
			if (string.IsNullOrEmpty(www.error) && (downloaded = www.texture) != null)
			{
				// cache avatar
				try
				{
					var data = downloaded.EncodeToPNG();

					using (FileStream f = new FileStream(path, FileMode.Create))
					{
						f.Write(data, 0, data.Length);
					}
				}
				catch (Exception)
				{
					// ignored
				}

				_userAvatarHasBeenLoaded.Fire(id, downloaded);
			}
			else
			{
				_userAvatarHasBeenLoaded.Fire(id, null);
			}
		}

		/// <summary>
		/// Compares the last four characters exactly: "a.GIF" or "a.gif?x=1" do not count as GIFs.
		/// Null, empty or short strings give false.
		/// </summary>
		private static bool IsGif(string url)
		{
			if (string.IsNullOrEmpty(url) || url.Length < 4)
			{
				return false;
			}

			var extension = url.Substring(url.Length - 4, 4);
			return extension == ".gif";
		}
	}
}
