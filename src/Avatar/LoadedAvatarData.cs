/*
 * Pairs an avatar id with its texture, which AvatarController leaves null when offline, timed out
 * or on failed downloads.
 */
using UnityEngine;

namespace Avatar
{
    public class LoadedAvatarData
    {
        public Texture2D Texture;
        public string Id;

        public LoadedAvatarData(Texture2D texture, string id)
        {
            Texture = texture;
            Id = id;
        }
    }
}
