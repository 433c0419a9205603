/*
 * Map background sprite and arrow; also hosts MapController's coroutines.
 */
using UnityEngine;

namespace Map_Legacy {
	public class MapView : MonoBehaviour {
		public tk2dSprite Background;
		public Arrow Arrow;
	}
}
