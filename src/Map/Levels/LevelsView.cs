/*
 * List filled in the inspector, each entry pairing a marker controller with the map offset to
 * scroll to. The list index is the level index used everywhere else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0693

namespace Map.Levels
{
    public class LevelsView : MonoBehaviour
    {
        [Serializable]
        public class LevelData
        {
            public BaseLevelController LevelController;
            public float MapOffset;
        }
        
        public List<LevelData> Levels = new List<LevelData>();
    }
    
#pragma warning restore 0693
}
