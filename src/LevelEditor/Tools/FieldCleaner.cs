/*
 * Clears from the whole field every item that matches the currently selected tool, then reports
 * the edit. OnSelectedToolChanged remembers the tool and shows a copy of its icon.
 * OnRemoveButtonClick maps the tool's ToolType and SubType to one of the removal routines. These
 * routines walk every cell of _field.Cells, remove matching items, edges or tile marks, and set
 * _atLeastOneItemRemoved. The flag is reset before the switch and read after it, so
 * UserChangedFieldSignal fires with true only when something actually changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Scenes.Match3.Items;
using Sirenix.OdinInspector;
using DrareRen;
using DrareRen.Match3;
using LevelEditor.Drawing.Events;
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Utils.Extensions;
using Zenject;
using UnityEngine;

namespace LevelEditor.Tools
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class FieldCleaner : MonoBehaviour
    {
        #region Fields

        [Inject] private Signals.SelectedToolChangedSignal _selectedToolChangedSignal;
        [Inject] private readonly LevelEditor.Signals.UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject] private readonly IField _field;

        [SerializeField] private GameObject _content;
        [SerializeField] private Transform _iconParent;

        private GameObject _icon;
        /// <summary>
        /// Holds the last non-null tool received. A null selection hides the content but leaves
        /// this value in place.
        /// </summary>
        private Tool _tool;

        /// <summary>
        /// Shared by the removal routines during one click: reset at the start of
        /// OnRemoveButtonClick and read at its end.
        /// </summary>
        private bool _atLeastOneItemRemoved;

        #endregion

        private void Start()
        {
            _selectedToolChangedSignal += OnSelectedToolChanged;
        }

        private void OnDestroy()
        {
            _selectedToolChangedSignal -= OnSelectedToolChanged;
        }

        private void OnSelectedToolChanged(Tool tool)
        {
            // The content is shown only while some tool is selected.
            _content.SetActive(tool != null);

            if (tool != null)
            {
                _tool = tool;
            
                // Destroys the previous icon copy so repeated selections do not stack icons under
                // _iconParent.
                if (_icon != null) Destroy(_icon);
                _icon = Instantiate(tool.Icon, _iconParent);
                _icon.transform.localPosition = Vector3.zero;
                // The copy sits at the parent's origin at 60% width and height; the depth scale
                // stays at 1.
                _icon.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            }
        }

        #region Editor events

        /// <summary>
        /// Dispatches on the tool type. Types with a SubType remove only items whose named
        /// parameter equals that SubType, and every Stepwise variant removes all items of its id.
        /// Edges, marks and dragons have routines of their own.
        /// </summary>
        private void OnRemoveButtonClick()
        {
            // With no remembered tool there is nothing to match, so the click is ignored.
            if (_tool == null) return;

            _atLeastOneItemRemoved = false;

            switch (_tool.ToolType)
            {
                case ToolType.Tile:
                    RemoveAll(ItemId.Tile, "ItemColor", _tool.SubType);
                    break;
                case ToolType.TileAny:
                    // Tiles whose ItemColor is Any are removed without a replacement tile, because
                    // RemoveFromCell skips the refill when the values contain "Any".
                    RemoveAll(ItemId.Tile, "ItemColor", "Any");
                    break;
                case ToolType.PlateStepwise:
                    RemoveAll(ItemId.Plate);
                    break;
                case ToolType.Plate:
                    RemoveAll(ItemId.Plate, "Level", _tool.SubType);
                    break;
                // The eraser has no bulk removal. The flag stays false, so no change signal fires.
                case ToolType.Eraser:
                    break;
                // The single hole tool clears both hole kinds.
                case ToolType.Hole:
                    RemoveAll(ItemId.ThroughHole);
                    RemoveAll(ItemId.NotThroughHole);
                    break;
                case ToolType.DownItem:
                    RemoveAll(ItemId.DownItem, "DownItemType", _tool.SubType);
                    break;
                case ToolType.SuperType:
                    RemoveAll(ItemId.Tile, "SuperType", _tool.SubType);
                    break;
                case ToolType.MedallionStepwise:
                    RemoveAll(ItemId.Medallion);
                    break;
                case ToolType.Medallion:
                    RemoveAll(ItemId.Medallion, "MedallionType", _tool.SubType);
                    break;
                case ToolType.DownItemStepwise:
                    RemoveAll(ItemId.DownItem);
                    break;
                case ToolType.ChestStepwise:
                    RemoveAll(ItemId.Chest);
                    break;
                case ToolType.Chest:
                    RemoveAll(ItemId.Chest, "Level", _tool.SubType);
                    break;
                case ToolType.ChainStepwise:
                    RemoveAll(ItemId.Chain);
                    break;
                case ToolType.Chain:
                    RemoveAll(ItemId.Chain, "Level", _tool.SubType);
                    break;
                case ToolType.CloverStepwise:
                    RemoveAll(ItemId.Clover);
                    break;
                case ToolType.Clover:
                    RemoveAll(ItemId.Clover, "Level", _tool.SubType);
                    break;
                case ToolType.SpiritStepwise:
                    RemoveAll(ItemId.Spirit);
                    break;
                case ToolType.Spirit:
                    RemoveAll(ItemId.Spirit, "Level", _tool.SubType);
                    break;
                case ToolType.BombStepwise:
                    RemoveAll(ItemId.Bomb);
                    break;
                case ToolType.Bomb:
                    RemoveAll(ItemId.Bomb, "ItemColor", _tool.SubType);
                    break;
                case ToolType.Sand:
                    RemoveAll(ItemId.Sand);
                    break;
                case ToolType.Treasure:
                    RemoveAll(ItemId.Treasure);
                    break;
                case ToolType.Parrot:
                    RemoveAll(ItemId.Parrot, "ItemColor", _tool.SubType);
                    break;
                case ToolType.ParrotStepwise:
                    RemoveAll(ItemId.Parrot);
                    break;
                case ToolType.ParrotGenerator:
                    RemoveAll(ItemId.ParrotGenerator);
                    break;
                case ToolType.BugGenerator:
                    RemoveAll(ItemId.BugGenerator);
                    break;
                case ToolType.Portal:
                    // Portals and beams are held in cell.Edges, so they are removed through
                    // RemoveAllEdges.
                    RemoveAllEdges(ItemId.Portal);
                    break;
                case ToolType.Beam:
                    RemoveAllEdges(ItemId.Beam);
                    break;
                case ToolType.Mark:
                    // A mark is a tile parameter, so this clears the parameter and keeps the
                    // tiles.
                    RemoveAllMarks();
                    break;
                case ToolType.Bug:
                    RemoveAll(ItemId.Bug);
                    break;
                case ToolType.Liana:
                    RemoveAll(ItemId.Liana);
                    break;
                case ToolType.TinaStepwise:
                    RemoveAll(ItemId.Tina);
                    break;
                case ToolType.Tina:
                    RemoveAll(ItemId.Tina, "Level", _tool.SubType);
                    break;
                case ToolType.Rune:
                    RemoveAll(ItemId.Rune);
                    break;
                case ToolType.Sphere:
                    RemoveAll(ItemId.Sphere);
                    break;
                case ToolType.Totem:
                    RemoveAll(ItemId.Totem);
                    break;
                case ToolType.Cat:
                    RemoveAll(ItemId.Cat);
                    break;
                case ToolType.StoneEater:
                    RemoveAll(ItemId.StoneEater);
                    break;
                case ToolType.Dragon:
                    RemoveAllDragons();
                    break;
                case ToolType.Owl:
                    RemoveAll(ItemId.Owl, "ItemColor", _tool.SubType);
                    break;
                case ToolType.OwlStepwise:
                    RemoveAll(ItemId.Owl);
                    break;
                case ToolType.OwlGenerator:
                    RemoveAll(ItemId.OwlGenerator);
                    break;
                default:
                    // Any tool type without a case here throws, so a new ToolType needs its own
                    // case.
                    throw new ArgumentOutOfRangeException();
            }

            // Fires one signal per click, however many items were removed.
            if (_atLeastOneItemRemoved) _userChangedFieldTrigger.Fire(true);
        }

        #endregion

        #region Cleaning

        /// <summary>
        /// Scans every cell for an item of itemId. With an empty paramKey, every such item is
        /// removed; otherwise an item is removed only when its paramKey value is one of
        /// paramValues.
        /// </summary>
        private void RemoveAll(ItemId itemId, string paramKey, List<string> paramValues)
        {
            void RemoveFromCell(Cell cell)
            {
                cell.RemoveItem(itemId, false);
                _atLeastOneItemRemoved = true;
                // Refills the cell with a simple Any-colored tile when the removed id is in
                // Database.Match3.Mechanics.MainItems, except when tiles are removed by the "Any"
                // value. For example, if Tile is a main item, removing tiles with color X puts an
                // Any tile back, while the TileAny tool leaves those cells without a tile.
                if (itemId != ItemId.Tile || itemId == ItemId.Tile && !paramValues.Contains("Any"))
                {
                    if (Database.Match3.Mechanics.MainItems.Contains(itemId))
                    {
                        cell.AddItem(new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel(ItemId.Tile,
                            new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel.Param(ItemColor.Any),
                            new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel.Param(Scenes.Match3.Items.Components.Supers.SuperId.Simple)));
                    }
                }
            }

            Cell cell;
            var cells = _field.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    cell = cells[i, j];
                    var item = cell.GetItem(itemId);
                    if (item == null) continue;
                    // An empty key, as passed by the single-argument overload, means no parameter
                    // filter.
                    if (!string.IsNullOrEmpty(paramKey))
                    {
                        // List<string>.Contains compares with ordinal string equality, so a
                        // SubType must match the parameter's text exactly.
                        if (paramValues.Contains(item.ItemModel[paramKey]))
                        {
                            RemoveFromCell(cell);
                        }
                    }
                    else
                    {
                        RemoveFromCell(cell);
                    }
                }
            }
        }

        private void RemoveAll(ItemId itemId, string paramKey, string paramValue)
        {
            RemoveAll(itemId, paramKey, new List<string>{paramValue});
        }

        private void RemoveAll(ItemId itemId)
        {
            // With the key empty the value is never used for matching, so every item of itemId is
            // removed.
            RemoveAll(itemId, string.Empty, string.Empty);
        }

        /// <summary>
        /// Removes, from every cell, each edge whose item id matches, using the EdgeType stored in
        /// that edge's model.
        /// </summary>
        private void RemoveAllEdges(ItemId itemId)
        {
            var cells = _field.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var cell = cells[i, j];
                    // ToList collects the edge types first, so RemoveEdge never runs while Where
                    // is still enumerating cell.Edges.
                    var removingEdgeTypes = cell.Edges.Where(e => e.ItemModel.ItemId == itemId).Select(e => e.ItemModel["EdgeType"].ToEnum<EdgeType>())
                        .ToList();
                    // The OR means a cell with no such edges cannot clear a flag already set by an
                    // earlier cell.
                    _atLeastOneItemRemoved = _atLeastOneItemRemoved || removingEdgeTypes.Count > 0;
                    removingEdgeTypes.ForEach(t => cell.RemoveEdge(t));
                }
            }
        }

        private void RemoveAllMarks()
        {
            Cell cell;
            var cells = _field.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    cell = cells[i, j];
                    foreach (var cellItem in cell.Items)
                    {
                        // Only tiles are checked for marks; other items in the cell are skipped.
                        if (cellItem.ItemModel.ItemId != ItemId.Tile) continue;
                        
                        // ContainsParam is checked first, so the indexer is read only when the key
                        // is present. A Mark that is present but false is left untouched.
                        if (cellItem.ItemModel.ContainsParam("Mark") && cellItem.ItemModel["Mark"].ToBool())
                        {
                            // Removes every Mark entry from the parameter list, not just the first
                            // one.
                            cellItem.ItemModel.Params.RemoveAll(p => p.Key == "Mark");
                            // Re-initializes the item at the same coordinates so the edited model
                            // is applied.
                            cellItem.Initialize(cellItem.ItemModel, cellItem.Coords);
                            _atLeastOneItemRemoved = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Publishes one DragonRemoving event for each dragon whose Data parses to a DragonModel
        /// with no Prev. Dragons that do have a Prev are not targeted directly.
        /// </summary>
        private void RemoveAllDragons()
        {
            var items = _field.GetAllItemsOfType(ItemId.Dragon).Where(i => new DragonModel(new JsonObject.JSON(i.ItemModel["Data"])).Prev == null).ToList();
            // Assigned rather than ORed. The switch calls only this routine for the Dragon tool,
            // so it simply replaces the reset value.
            _atLeastOneItemRemoved = items.Count > 0;
            // Each event is given the cell at that dragon's coordinates.
            items.ForEach(h => new DragonRemoving(_field.GetCell(h.Coords)).Publish());
        }

        #endregion
        
    }
}
