/*
 * Empty MonoBehaviour that OwlMechanic uses only to start its coroutines.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class OwlMechanicView : MonoBehaviour
	{
	}
}
