using UnityEngine;

namespace DevTools.Digger
{
	/// <summary>
	/// Declares no members and adds no behaviour to its object.
	/// </summary>
	public class DevToolsInstantiator : MonoBehaviour
	{
	}
}
