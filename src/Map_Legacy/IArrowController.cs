/*
 * Contract for refreshing the map arrow and attempting to move it.
 */
namespace Map_Legacy
{
    public interface IArrowController
    {
        void UpdateArrow();
        void TryToMoveArrow();
    }
}
