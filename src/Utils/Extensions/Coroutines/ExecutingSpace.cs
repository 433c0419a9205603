/*
 * Coroutine execution space: Global (0, the default) or Local (1).
 */
using UnityEngine;

namespace Utils.Extensions.Coroutines
{
	public enum ExecutingSpace
	{
		Global,
		Local
	}
}
