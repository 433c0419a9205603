/*
 * Loads avatar images by id, serving them from a PNG cache under the persistent data path or else
 * downloading them. LoadAvatar starts a coroutine. Every outcome except a GIF URL or a cache error
 * ends in FireOnAvatarLoadedEvent, which publishes AvatarLoaded and also raises OnAvatarLoaded; a
 * null texture means no avatar could be loaded. Downloads are written to the cache only when write
 * is true.
 */
using System;
using System.Collections;
using System.IO;
using Mitaro.TreasureHunters.Avatar.Events;
using Mitaro.TreasureHunters.Social.Integration;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Avatar
{
	public class AvatarController : IInitializable
	{
        private readonly IIntegrationController _integrationController;

        public event Action<LoadedAvatarData> OnAvatarLoaded;

        public AvatarController(IIntegrationController integrationController)
        {
            _integrationController = integrationController;
        }

        public void Initialize() { }

        public void LoadAvatar(string avatarUrl, string id, bool write)
        {
            LoadAvatarIEnumerator(avatarUrl, id, write).Execute();
        }
        
        private IEnumerator LoadAvatarIEnumerator(string avatarUrl, string id, bool write)
        {
            if (IsGif(avatarUrl))
                yield break;
            
            // The auth type name prefixes the file name, so the same id from different login types
            // maps to separate cache files.
            var prefix = _integrationController.GetAuthData().Type.ToString();
            
            var path = $"{Application.persistentDataPath}/avatars/{prefix}{id}.png";
            
            try
            {
                if (!Directory.Exists(Application.persistentDataPath + "/avatars"))
                    Directory.CreateDirectory(Application.persistentDataPath + "/avatars");

                if (File.Exists(path))
                {
                    byte[] bytes;

                    using (var fs = new FileStream(path, FileMode.Open))
                    {
                        bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, (int) fs.Length);
                    }

                    // The 100x100 size is only initial; LoadImage resizes the texture to the
                    // decoded image.
                    var texture = new Texture2D(100, 100, TextureFormat.RGBA32, false);
                    texture.LoadImage(bytes);

                    FireOnAvatarLoadedEvent(texture, id);

                    yield break;
                }
            }
            catch (Exception)
            {
                // A file system error ends the load without firing any event.
                yield break;
            }

            // With no network and no cached file, listeners get a null texture right away.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                FireOnAvatarLoadedEvent(null, id);
                yield break;
            }
            
            var www = new WWW(avatarUrl);

            // Polls once a second for up to 15 seconds; timer counts the waits, so it reaches 15
            // only after the fifteenth wait.
            var timer = 0f;
            while (timer < 15 && !www.isDone)
            {
                yield return new WaitForSeconds(1);
                timer++;
            }

            if (timer >= 15) //If timer ended return a null texture and exit from method as done missing avatar
            {
                FireOnAvatarLoadedEvent(null, id);
                yield break;

            }
            
            Texture2D downloaded = null;
            // Success needs both an empty error and a non-null texture; anything else fires a null
            // texture.
            if (string.IsNullOrEmpty(www.error) && (downloaded = www.texture) != null)
            {
                if (write)
                {
                    // Write failures are swallowed, so a caching problem never stops the
                    // downloaded texture from being delivered.
                    try
                    {
                        var bytes = downloaded.EncodeToPNG();
                        
                        using (var fs = new FileStream(path, FileMode.Create))
                        {
                            fs.Write(bytes, 0, bytes.Length);
                        }

                    }
                    catch (Exception)
                    {
                    }
                }

                FireOnAvatarLoadedEvent(downloaded, id);
            }
            else
                FireOnAvatarLoadedEvent(null, id);
        }

            private void FireOnAvatarLoadedEvent(Texture2D texture, string id)
        {
            EventPublisher.Publish(new AvatarLoaded(new LoadedAvatarData(texture, id)));

            // The published event and the C# event each get their own LoadedAvatarData object.
            if (OnAvatarLoaded != null)
            {
                var loadedAvatarData = new LoadedAvatarData(texture, id);
                OnAvatarLoaded.Invoke(loadedAvatarData);
            }
        }
        
        /// <summary>
        /// Compares the last four characters exactly and case-sensitively: 'pic.gif' is a GIF, but
        /// 'pic.GIF' and 'pic.gif?x=1' are not. A null or empty URL, or one shorter than four
        /// characters, returns false.
        /// </summary>
        public static bool IsGif(string url)
        {
            if (string.IsNullOrEmpty(url) || url.Length < 4)
                return false;
            
            var extension = url.Substring(url.Length - 4, 4);

            return extension == ".gif";
        }
    }
    
    /// <summary>
    /// Binds the controller by its interfaces and as itself, so callers can subscribe to
    /// OnAvatarLoaded directly.
    /// </summary>
    public class AvatarInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<AvatarController>();
            Container.Bind<AvatarController>().ToSingle();
        }
    }
}
