/*
 * Declares the top and bottom cloud layers and a contract for vertical map movement, season
 * switching and cloud opening.
 */
namespace Map
{
	public enum CloudsType
	{
		Top,
		Bottom
	}

	public interface IMapMover
	{
		bool IsSeasonChanging { get; }

		void MoveToPosition(float yOffset);

		void CalculateLimits();

		void InitializeClouds();

		void SwitchSeason(bool isNext);

		void OpenClouds();
	}
}
