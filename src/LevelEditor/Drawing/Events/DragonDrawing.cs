/*
 * Event that carries the cell where a dragon part is to be drawn.
 */
namespace LevelEditor.Drawing.Events
{
    public class DragonDrawing : IEvent
    {
        public FieldArea.Cell Cell;

        public DragonDrawing(FieldArea.Cell cell)
        {
            Cell = cell;
        }
    }
}
