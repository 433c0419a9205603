/*
 * Two parameterless calls, one to refresh the arrow and one to try moving it.
 */
namespace Mitaro.TreasureHunters.Map {
	public interface IArrowController {
		void UpdateArrow ();
		void TryToMoveArrow ();
	}
}
