using UnityEngine;

namespace Map_Legacy.Levels
{
	/// <summary>
	/// Методы работы с уровнями
	/// </summary>
	public interface ILevelsController
	{
		void InitializeLevels(BaseLevelsParams @params = null);
		Vector3 GetPositionForLevel(int level);
		float GetMapOffsetForLevel(int level);
	}
}
