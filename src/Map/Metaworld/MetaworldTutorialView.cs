/*
 * Scene objects that the tutorial controller activates, tints and repositions.
 */
using UnityEngine;

namespace Map.Metaworld
{
    public class MetaworldTutorialView : MonoBehaviour
    {
        public GameObject Background;
        public GameObject TutorialGroup;
        public GameObject Arrow;
        public GameObject MetaworldButton;
    }
}
