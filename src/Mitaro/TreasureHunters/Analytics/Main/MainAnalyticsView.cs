/*
 * Declares an empty MonoBehaviour with no fields or behavior of its own.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Analytics.Main {
	public class MainAnalyticsView : MonoBehaviour {
	}
}
