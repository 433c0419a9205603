/*
 * Handles DragonDrawing events by adding a dragon part to the event's cell and linking it into a
 * chain with a neighbouring part when it can. Each part keeps a DragonModel, serialized as JSON in
 * its "Data" param, with Prev and Next links that hold cell coordinates. A neighbour whose Next is
 * null is the free end of a chain. The new part attaches behind that end, and the neighbour's
 * stored data is rewritten to point forward to the new cell. With no such free end, the new part
 * starts its own unlinked chain.
 */
using System.Collections.Generic;
using System.Linq;
using LevelEditor.FieldArea;
using LevelEditor.Drawing.Events;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;

namespace LevelEditor.Drawing.EventHandlers
{
    public class DrawDragon : IEventHandler<DragonDrawing>
    {
        private readonly IField _field;

        public DrawDragon(IField field)
        {
            _field = field;
        }

        public void Handle(DragonDrawing eventMessage)
        {
            Cell cell = eventMessage.Cell;
            List<Item> adjacentDragons = GetAdjacentDragons(cell);
            // With no dragon next to the cell, the new part has no links.
            if (adjacentDragons.Count == 0)
            {
                cell.AddItem(new ItemModel(ItemId.Dragon, new ItemModel.Param("Data", new DragonModel().ToJson().serialized)));
            }
            else if (adjacentDragons.Count == 1)
            {
                Item adjacentDragonPart = adjacentDragons[0];
                DragonModel adjacentDragonModel = new DragonModel(new JsonObject.JSON(adjacentDragonPart.ItemModel["Data"]));
                // A single neighbour that is already linked onward cannot take another successor,
                // so the new part starts a separate chain instead.
                if (adjacentDragonModel.Next == null)
                {
                    AddTail(cell, adjacentDragonPart, adjacentDragonModel);
                }
                else
                {
                    AddHead(cell);
                }
            }
            else
            {
                // Only neighbours without a Next can be extended. For example, with two neighbours
                // where one links onward and one is free, the tail attaches to the free one.
                List<Item> adjacentDragonHeads = adjacentDragons.Where(p => new DragonModel(new JsonObject.JSON(p.ItemModel["Data"])).Next == null).ToList();
                if (adjacentDragonHeads.Count == 0)
                {
                    AddHead(cell);
                }
                else if (adjacentDragonHeads.Count == 1)
                {
                    AddTail(cell, adjacentDragonHeads[0], new DragonModel(new JsonObject.JSON(adjacentDragonHeads[0].ItemModel["Data"])));
                }
                else
                {
                    // When several free ends touch the cell, the first one in GetAdjacentCells
                    // order is extended.
                    AddTail(cell, adjacentDragonHeads[0], new DragonModel(new JsonObject.JSON(adjacentDragonHeads[0].ItemModel["Data"])));
                }
            }
        }

        /// <summary>
        /// Adds a part built from an empty DragonModel, the same as the no-neighbour case.
        /// </summary>
        private void AddHead(Cell cell)
        {
            cell.AddItem(new ItemModel(ItemId.Dragon, new ItemModel.Param("Data", new DragonModel().ToJson().serialized)));
        }

        /// <summary>
        /// Links both ways. The new part's Prev points at the neighbour's coords, and the
        /// neighbour's Next points at this cell. The neighbour's Data param is then overwritten,
        /// and its item is re-initialized.
        /// </summary>
        private void AddTail(Cell cell, Item adjacentDragonPart, DragonModel adjacentDragonModel)
        {
            cell.AddItem(new ItemModel(ItemId.Dragon, new ItemModel.Param("Data", new DragonModel { Prev = new DragonModel.Link(adjacentDragonPart.Coords) }.ToJson().serialized)));
            adjacentDragonModel.Next = new DragonModel.Link(cell.Coords);
            adjacentDragonPart.ItemModel.GetParam("Data").Value = adjacentDragonModel.ToJson().serialized;
            adjacentDragonPart.ReInitialize();
        }

        /// <summary>
        /// Gathers the dragon item from each adjacent cell that has one, in the order the field
        /// returns the cells.
        /// </summary>
        private List<Item> GetAdjacentDragons(Cell cell)
        {
            var result = new List<Item>();
            List<Cell> cells = _field.GetAdjacentCells(cell);
            foreach (var c in cells)
            {
                if (c.ContainsItemType(ItemId.Dragon))
                {
                    result.Add(c.GetItem(ItemId.Dragon));
                }
            }
            return result;
        }
    }
}
