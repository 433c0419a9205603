/*
 * Scene references to the windrose, target, background and explosion objects that
 * AdditionalMovesAnimationsController animates.
 */
using UnityEngine;

namespace Game.AdditionalMoves
{
    public class AdditionalMovesAnimationsView : MonoBehaviour
    {
        public GameObject Windrose;
        public GameObject MainWindrose;
        public GameObject BackWindrose;
        public GameObject TargetWindrose;
        public GameObject Background;
        public GameObject WindroseExplosion;
    }
}
