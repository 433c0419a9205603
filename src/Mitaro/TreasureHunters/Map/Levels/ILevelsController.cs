/*
 * Initializes levels with optional parameters and maps a level number to a Vector3 position and a
 * float map offset.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels {
	public interface ILevelsController {
		void InitializeLevels (BaseLevelsParams @params = null);

		Vector3 GetPositionForLevel (int level);
		float GetMapOffsetForLevel (int level);
	}
}
