/*
 * Declares level setup with optional parameters, plus a world position and a float map offset for
 * each level.
 */
using UnityEngine;

namespace Map.Levels
{
	public interface ILevelsController
	{
		void        InitializeLevels    ( BaseLevelsParams @params = null );

		Vector3     GetPositionForLevel ( int level );
		float       GetMapOffsetForLevel( int level );
	}
}
