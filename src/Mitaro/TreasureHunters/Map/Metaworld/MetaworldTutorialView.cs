/*
 * Scene objects the tutorial controller shows, tints, moves and reparents.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Metaworld
{
    public class MetaworldTutorialView : MonoBehaviour
    {
        public GameObject Background;
        public GameObject TutorialGroup;
        public GameObject Arrow;
        public GameObject MetaworldButton;
    }
}
