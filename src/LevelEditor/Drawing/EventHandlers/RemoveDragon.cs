/*
 * Handles DragonRemoving events by removing the dragon part in the event's cell and every part
 * after it in the chain. It works recursively along the Next links. When a removed part has a
 * predecessor that stays, the predecessor's Next link is cleared in its stored JSON.
 */
using LevelEditor.FieldArea;
using LevelEditor.Drawing.Events;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Scenes.Match3.Items;

namespace LevelEditor.Drawing.EventHandlers
{
    public class RemoveDragon : IEventHandler<DragonRemoving>
    {
        private readonly IField _field;
        
        public RemoveDragon(IField field)
        {
            _field = field;
        }
        
        public void Handle(DragonRemoving eventMessage)
        {
            Cell cell = eventMessage.Cell;
            RemoveDragonPart(cell.GetItem(ItemId.Dragon));
        }

        /// <summary>
        /// Recurses before unlinking. For a chain A→B→C, removing B first removes C (which clears
        /// B's Next). It then clears A's Next from B's Prev and removes B. B's model was parsed
        /// before the recursion, but only its Prev is read afterwards.
        /// </summary>
        private void RemoveDragonPart(Item item)
        {
            DragonModel dragonModel = new DragonModel(new JsonObject.JSON(item.ItemModel["Data"]));
            
            if (dragonModel.Next != null)
            {
                // Cells is indexed as [column, row].
                RemoveDragonPart(_field.Cells[dragonModel.Next.Coords.Column, dragonModel.Next.Coords.Row].GetItem(ItemId.Dragon));
            }

            // The predecessor stays on the field, so its Next is set to null and its Data param is
            // rewritten, then it is re-initialized.
            if (dragonModel.Prev != null)
            {
                Item adjacentDragonPart = _field.Cells[dragonModel.Prev.Coords.Column, dragonModel.Prev.Coords.Row].GetItem(ItemId.Dragon);
                DragonModel adjacentDragonModel = new DragonModel(new JsonObject.JSON(adjacentDragonPart.ItemModel["Data"]));
                adjacentDragonModel.Next = null;
                adjacentDragonPart.ItemModel.GetParam("Data").Value = adjacentDragonModel.ToJson().serialized;
                adjacentDragonPart.ReInitialize();
            }

            Cell myCell = _field.Cells[item.Coords.Column, item.Coords.Row];
            myCell.RemoveItem(ItemId.Dragon);
        }
    }
}
