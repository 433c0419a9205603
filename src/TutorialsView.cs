/*
 * Maps a level type and tutorial number to a tutorial prefab through an inspector list, and holds
 * the references for the tutorial parent and the sliding pane.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


    public class TutorialsView : MonoBehaviour
{
    public Transform TutorialsParent;
    public GameObject TutorialPane;
    public float TutorialPaneYShow;
    public float TutorialPaneYHide;


    public List<TutorialData> TutorialsData = new List<TutorialData>();

    /// <summary>
    /// Looks for an entry whose Number is the given number plus one, so a computed 25 matches an
    /// entry with Number 26. Returns null when nothing matches, and the first entry when several
    /// match.
    /// </summary>
    public GameObject GetPrefab(LevelType levelType, int number)
    {
        var tutorialData = TutorialsData.FirstOrDefault(c => c.LevelType == levelType && c.Number == number + 1);
        if (tutorialData == null)
            return null;

        return tutorialData.Prefab;
    }

    #region Nested classes

    [System.Serializable]
    public class TutorialData
    {
        public LevelType LevelType;
        public int Number;
        public GameObject Prefab;
    }

    #endregion
}
