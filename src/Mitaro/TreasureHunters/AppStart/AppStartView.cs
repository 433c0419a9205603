/*
 * An empty MonoBehaviour that the start controller keeps alive across scene loads.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.AppStart {
	public class AppStartView : MonoBehaviour {
	}
}
