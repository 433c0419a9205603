/*
 * An empty MonoBehaviour that marks the object AppStartController keeps across scene loads.
 */
using UnityEngine;

namespace AppStart
{
	public class AppStartView : MonoBehaviour
	{
	}
}
