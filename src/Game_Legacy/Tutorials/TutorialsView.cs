/*
 * Scene references for tutorials plus a serialized list of prefabs, each keyed by level type and a
 * one-based number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game_Legacy.Tutorials
{
    public class TutorialsView : MonoBehaviour
    {
        public Transform TutorialsParent;
        public GameObject TutorialPane;

        public float TutorialPaneYShow;
        public float TutorialPaneYHide;

        public List<TutorialData> TutorialsData = new List<TutorialData>();

        public GameObject GetPrefab(Legacy.LevelType levelType, int number)
        {
            // number is taken as zero-based, so GetPrefab(type, 0) finds the entry with Number 1;
            // with no match it returns null, and with duplicates it returns the first one.
            TutorialData tutorial = TutorialsData.FirstOrDefault(c => c.LevelType == levelType && c.Number == number + 1);

            if (tutorial == null)
            {
                return null;
            }

            return tutorial.Prefab;
        }

        [Serializable]
        public class TutorialData
        {
            public Legacy.LevelType LevelType;
            public int Number;
            public GameObject Prefab;
        }
    }
}
