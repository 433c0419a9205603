/*
 * Pool of super-long fireballs that creates 81 instances up front on Start.
 */
using UnityEngine;

namespace Game
{
	public class SuperLongFireballPool : BasePool<SuperLongFireball>
	{
		#region Unity Events

		private void Start()
		{
			for (int i = 0; i < 81; i++)
			{
				CreateInstance();
			}
		}

		#endregion
	}
}
