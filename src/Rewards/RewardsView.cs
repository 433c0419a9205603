/*
 * Scene object holding the camera anchor that the rewards panel is shown under.
 */
using UnityEngine;

namespace Rewards
{
	public class RewardsView : MonoBehaviour
	{
		public tk2dCameraAnchor Anchor;
	}
}
