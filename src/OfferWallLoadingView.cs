/*
 * Empty MonoBehaviour that OfferWallController uses to run its coroutines.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferWallLoadingView : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }
}
