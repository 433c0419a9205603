/*
 * Declares a map arrow that can be refreshed or asked to move.
 */
namespace Map
{
	public interface IArrowController
	{
		void UpdateArrow       ();
		void TryToMoveArrow    ();
	}
}
