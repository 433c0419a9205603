/*
 * Loads user avatars as textures, from a PNG cache under persistentDataPath or else from the URL,
 * and reports results through FireOnAvatarLoadedEvent. LoadAvatar only starts the coroutine, so
 * results arrive later through the AvatarLoaded event and OnAvatarLoaded. A null texture means the
 * device was offline, the download timed out or the download failed.
 */
using Social.Integration;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Zenject;
using Avatar.Events;

namespace Avatar
{
    public class AvatarController : IInitializable
    {
        private readonly IIntegrationController _integrationController;

        public event Action<LoadedAvatarData> OnAvatarLoaded;

        public AvatarController(IIntegrationController integrationController)
        {
            _integrationController = integrationController;
        }

        public void Initialize()
        {
        }

        public void LoadAvatar(string avatarUrl, string id, bool write)
        {
            CoroutineExtensions.Execute(LoadAvatarIEnumerator(avatarUrl, id, write));
        }

        private IEnumerator LoadAvatarIEnumerator(string avatarUrl, string id, bool write)
        {
            // GIF URLs end the coroutine with no event, so a listener waiting on that id gets no
            // callback.
            if (IsGif(avatarUrl))
            {
                yield break;
            }
            // The cache file name joins the auth type and the id: a type T and id 42 give
            // avatars/T42.png.
            var avatarTypePrefix = _integrationController.GetAuthData().Type.ToString();
            var path = Application.persistentDataPath + "/avatars/" + avatarTypePrefix + id + ".png";
            try
            {
                if (!Directory.Exists(Application.persistentDataPath + "/avatars"))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/avatars");
                }

                if (File.Exists(path))
                {
                    byte[] bytes;
                    using (var fs = new FileStream(path, FileMode.Open))
                    {
                        bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, (int)fs.Length);
                    }

                    // LoadImage resizes the texture to the image's own size, so 100x100 is only a
                    // starting size.
                    var texture = new Texture2D(100, 100, TextureFormat.RGBA32, false);
                    texture.LoadImage(bytes);
                    FireOnAvatarLoadedEvent(texture, id);
                    yield break;
                }
            }
            catch (Exception)
            {
                // An IO failure in the cache step ends the coroutine silently, with no download
                // attempt and no event.
                yield break;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                FireOnAvatarLoadedEvent(null, id);
                yield break;
            }
            var www = new WWW(avatarUrl);
            float timer = 0;

            // Polls once per second for up to 15 checks. Reaching 15 counts as a timeout, while a
            // download finished after 3 checks leaves timer at 3 and goes on.
            while (timer < 15 && !www.isDone)
            {
                yield return new WaitForSeconds(1);
                ++timer;
            }

            if (timer >= 15)
            {
                FireOnAvatarLoadedEvent(null, id);
                yield break;
            }

            Texture2D downloaded = null;
            if (string.IsNullOrEmpty(www.error) && (downloaded = www.texture) != null)
            {
                if (write)
                {
                    // Cache write failures are ignored; the downloaded texture is still reported.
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
            {
                FireOnAvatarLoadedEvent(null, id);
            }
        }

        /// <summary>
        /// Publishes AvatarLoaded through EventPublisher and also invokes OnAvatarLoaded. Each gets
        /// its own LoadedAvatarData instance, and both share the texture.
        /// </summary>
        private void FireOnAvatarLoadedEvent(Texture2D texture, string id)
        {
            EventPublisher.Publish(new AvatarLoaded(new LoadedAvatarData(texture, id)));

            if (OnAvatarLoaded != null)
            {
                var response = new LoadedAvatarData(texture, id);
                OnAvatarLoaded(response);
            }
        }

        /// <summary>
        /// Matches only a lowercase ".gif" at the very end: "a.gif" is true, while "a.GIF" and
        /// "a.gif?x=1" are false. Null or strings shorter than four characters are false.
        /// </summary>
        public static bool IsGif(string url)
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
