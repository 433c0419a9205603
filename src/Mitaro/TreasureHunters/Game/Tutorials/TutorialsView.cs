/*
 * Scene-side data for the tutorial controller: the parent transform, the pane and its shown and
 * hidden Y positions, and a list mapping a level type and number to a tutorial prefab.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials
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
            // Number in the list is one-based while the caller passes a zero-based value, so 24
            // matches Number 25. The first match wins. No match returns null.
            var tutorialData = TutorialsData.FirstOrDefault(c => c.LevelType == levelType && c.Number == number + 1);

            if (tutorialData == null)
            {
                return null;
            }

            return tutorialData.Prefab;
        }

        [System.Serializable]
        public class TutorialData
        {
            public LevelType LevelType;
            public int      Number;
            public GameObject Prefab;
        }
    }
}
