/*
 * Scene component that holds the explosion prefab and a table of animation names per item id and
 * color, which ExplosionsPool reads through GetAnimationName.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;
using System.Linq;
using UnityEngine;

namespace Game_Legacy
{
    public class ExplosionsPoolView : MonoBehaviour
    {
        public GameObject ExplosionPrefab;
        public List<ExplosionData> ExplosionsData = new List<ExplosionData>();

        [System.Serializable]
        public class ExplosionData
        {
            public ItemId ItemId;
            public List<AnimationData> data = new List<AnimationData>();

            [System.Serializable]
            public class AnimationData
            {
                public ItemColor color;
                public string animationName;
            }
        }

        /// <summary>
        /// Only the first entry whose ItemId matches is searched. If that entry lacks the color, an
        /// empty string is returned without checking later entries that have the same id, and an
        /// unknown id also gives an empty string.
        /// </summary>
        public string GetAnimationName(ItemId itemId, ItemColor color)
        {
            foreach (var data in ExplosionsData)
            {
                if (data.ItemId != itemId)
                    continue;
                return data.data.FirstOrDefault(c => c.color == color)?.animationName ?? string.Empty;
            }
            return string.Empty;
        }
    }
}
