/*
 * Empty component that hosts the flare coroutine.
 */
using UnityEngine;

namespace Game_Legacy.Flares
{
	public class FlareView : MonoBehaviour
	{
	}
}
