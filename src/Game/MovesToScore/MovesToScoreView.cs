/*
 * Holds the prefabs, spawn point and parent used for flying windroses and explosions.
 */
using UnityEngine;

namespace Game.MovesToScore {
    public class MovesToScoreView : MonoBehaviour
    {
        public GameObject WindRosePrefab;
        public GameObject Parent;
        public GameObject InstancePositionObject;
        public GameObject ExplosionPrefab;
    }
}
