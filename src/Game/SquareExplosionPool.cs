/*
 * Pool of square explosions that creates ten instances up front on Start.
 */
using UnityEngine;

namespace Game
{
	public class SquareExplosionPool : BasePool<SquareExplosion>
	{
		#region Unity Events

		private void Start()
		{
			for (int i = 0; i < 10; i++)
			{
				CreateInstance();
			}
		}

		#endregion
	}
}
