/*
 * Creates the tutorial object from a prefab under a parent transform and returns the Tutorial
 * component on it, or null if the prefab has none.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Digger.Tutorials
{
    public class TutorialView : MonoBehaviour
    {
        [SerializeField]
        private Transform _tutorialParent;

        [SerializeField]
        private Transform _tutorialPrefab;

        public Tutorial CreateTutorial()
        {
            var tutorial = Object.Instantiate(_tutorialPrefab);
            // Setting parent keeps the world position, so the local position is zeroed next to put
            // the object at the parent's origin.
            tutorial.transform.parent = _tutorialParent;
            tutorial.transform.localPosition = Vector3.zero;

            var script = tutorial.GetComponent<Tutorial>();

            return script;
        }
    }
}
