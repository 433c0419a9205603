/*
 * Scrolls the legacy map vertically, recalculates its limits, manages the clouds and switches
 * seasons, and reports whether a switch is in progress.
 */
namespace Map_Legacy.MapMoving
{
	/// <summary>
	/// Интерфейс перемещения карты.
	/// </summary>
	public interface IMapMover
	{
		bool IsSeasonChanging { get; }
		void MoveToPosition(float yOffset);
		void CalculateLimits();
		void InitializeClouds();
		void SwitchSeason(int targetSeason);
		void OpenClouds();
	}
}
