/*
 * Inspector-set prefabs and scene objects that MovesToScoreController spawns flights from, starts
 * them at and parents them under.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.MovesToScore {
    public class MovesToScoreView : MonoBehaviour {
        public GameObject WindRosePrefab;
        public GameObject Parent;
        public GameObject InstancePositionObject;
        public GameObject ExplosionPrefab;
    }
}
