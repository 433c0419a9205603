/*
 * Holds the camera anchor that RewardsController points at the tk2d camera.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Rewards
{
    public class RewardsView : MonoBehaviour
    {
        public tk2dCameraAnchor Anchor;
    }
}
