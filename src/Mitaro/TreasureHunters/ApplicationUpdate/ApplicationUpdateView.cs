/*
 * An empty MonoBehaviour that the update installer binds as a prefab instance.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.ApplicationUpdate {
	public class ApplicationUpdateView : MonoBehaviour {
	}
}
