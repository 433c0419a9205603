/*
 * Event that carries the cell whose dragon part is to be removed.
 */
namespace LevelEditor.Drawing.Events
{
    public class DragonRemoving : IEvent
    {
        public FieldArea.Cell Cell;

        public DragonRemoving(FieldArea.Cell cell)
        {
            Cell = cell;
        }
    }
}
