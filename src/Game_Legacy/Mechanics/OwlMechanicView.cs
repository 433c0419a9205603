/*
 * Empty MonoBehaviour that OwlMechanic uses only to start its coroutines.
 */
using UnityEngine;



namespace Game_Legacy.Mechanics {
    public class OwlMechanicView : MonoBehaviour {
    }
}
