using UnityEngine;

namespace DevTools.Game
{
	/// <summary>
	/// Component with no behaviour.
	/// </summary>
	public class DevToolsInstantiator : MonoBehaviour
	{
		
	}
}
