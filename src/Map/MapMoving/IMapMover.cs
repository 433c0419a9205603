/*
 * Declares map scrolling to a y offset, limit calculation, cloud setup, season switching and a
 * read-only season-changing flag.
 */
namespace Map.MapMoving
{
	public interface IMapMover
	{
		bool IsSeasonChanging { get; }

		void MoveToPosition   ( float yOffset );

		void CalculateLimits  (  );

		void InitializeClouds  (  );

		void SwitchSeason ( int targetSeason );

		void OpenClouds   ( );
	}
}
