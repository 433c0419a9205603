/*
 * Holds the scene references for tutorials and a list that maps a level type and number to a
 * tutorial prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Tutorials
{
    public class TutorialsView : MonoBehaviour
    {
        public Transform TutorialsParent;
        public GameObject TutorialPane;
        public float TutorialPaneYShow;
        public float TutorialPaneYHide;

        public List<TutorialData> TutorialsData = new List<TutorialData>();

        public GameObject GetPrefab(LevelType levelType, int number)
        {
            // Entries store Number one above the value passed in, so number 4 matches Number 5;
            // the first match wins and no match gives null.
            var result =
                TutorialsData.FirstOrDefault(c => c.LevelType == levelType && c.Number == number + 1);
            if (result == null)
            {
                return null;
            }
            return result.Prefab;
        }

        [Serializable]
        public class TutorialData
        {
            public LevelType LevelType;
            public int Number;
            public GameObject Prefab;
        }
    }
}
