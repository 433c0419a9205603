/*
 * Pairs a loaded avatar texture with its id; Texture is null when loading failed.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Avatar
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
