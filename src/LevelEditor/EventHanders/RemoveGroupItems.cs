/*
 * Removes a whole item group from the editor field when a GroupItemRemoving event arrives. It
 * reads the group parent's coordinates from the removed item and fetches the parent item with the
 * same ItemId. It then reads the parent's child coordinates and removes that ItemId from each
 * child cell.
 */
using LevelEditor.Events;
using LevelEditor.FieldArea;
using Match3;
using Scenes.Match3.Fields;
using Utils.Extensions;

namespace LevelEditor.EventHanders
{
    public class RemoveGroupItems : IEventHandler<GroupItemRemoving>
    {
        private readonly IField _field;

        public RemoveGroupItems(IField field)
        {
            _field = field;
        }

        public void Handle(GroupItemRemoving eventMessage)
        {
            Coords groupParentCoords = eventMessage.Item.ItemModel["GroupParentCoords"].ToCoords();
            Item parent = _field.Cells[groupParentCoords.Column, groupParentCoords.Row]
                                .GetItem(eventMessage.Item.ItemModel.ItemId);
            Coords[] groupChildren = parent.ItemModel["GroupChildrenCoords"].ToGroupChildrenCoords().Coords;
            foreach (Coords childCoords in groupChildren)
            {
                // Removal uses the event item's ItemId in every child cell, so each child cell
                // must hold an item with that id.
                _field.Cells[childCoords.Column, childCoords.Row]
                      .RemoveItem(eventMessage.Item.ItemModel.ItemId, true, true);
            }
        }
    }
}
