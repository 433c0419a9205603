/*
 * Signal carrying the Cell that received a mouse press, fired from Cell.OnMouseDown.
 */
using Zenject;

namespace Match3.Fields.Cells.Signals
{
    public class CellHasBeenClicked : Signal<CellHasBeenClicked, Cell>
    {
    }
}
