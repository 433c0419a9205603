/*
 * Event asking for a cell view to be created at the given coordinates.
 */
namespace Digger.Events
{
    public class UncreatedCellViewRequired
    {
        public CellCoords Coords;

        public UncreatedCellViewRequired(CellCoords coords)
        {
            Coords = coords;
        }
    }
}
