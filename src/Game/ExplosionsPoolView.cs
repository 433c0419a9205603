/*
 * Inspector-edited table mapping an item type and colour to an explosion animation name, plus the
 * prefab the pool instantiates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class ExplosionsPoolView : MonoBehaviour
    {
        public GameObject ExplosionPrefab;

        public List<ExplosionData> ExplosionsData = new List<ExplosionData>();

        /// <summary>
        /// Returns the first entry for the item type. If that entry lacks the colour, the name is
        /// empty.
        /// </summary>
        public string GetAnimationName(ItemType itemType, ItemColor color)
        {
            foreach (var data in ExplosionsData)
            {
                if (data.itemType != itemType)
                {
                    continue;
                }
                
                return data.data.FirstOrDefault(c => c.color == color)?.animationName ?? string.Empty;
            }

            // Also empty when no entry has the item type.
            return string.Empty;
        }

        /// <summary>
        /// Serializable so Unity can show and save these nested lists in the inspector.
        /// </summary>
        [System.Serializable]
        public class ExplosionData
        {
            public ItemType itemType;
            public List<AnimationData> data = new List<AnimationData>();
            
            [System.Serializable]
            public class AnimationData
            {
                public ItemColor color;
                public string animationName;
            }
        }
    }
}
