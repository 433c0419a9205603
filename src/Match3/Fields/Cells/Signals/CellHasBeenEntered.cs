/*
 * Signal carrying the Cell the pointer entered while the primary button was held, fired from
 * Cell.OnMouseEnter.
 */
using Zenject;

namespace Match3.Fields.Cells.Signals
{
    public class CellHasBeenEntered : Signal<CellHasBeenEntered, Cell>
    {
    }
}
