/*
 * A developer tool for editing the live game field by hand. Start routes clicks on palette items
 * to ItemOnClick, which puts a copy of the chosen item into the SelectedItem panel and turns on
 * the cell grid. Each later cell click reaches CellOnClick, which reads the held item's type and
 * settings, replaces or adds the matching game item through the items pool and field model, and
 * refreshes that cell's background. Clicking the selected item hides the panel and the grid again,
 * which ends placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevTools.Game.Panels;
using DG.Tweening;
using Game;
using Game.Field;
using Game.Generation;
using Game.Mechanics;
using UnityEngine;
using Zenject;
using DownItem = DevTools.Game.Panels.DownItem;

namespace DevTools.Game
{
    public class ItemsEditor : MonoBehaviour
    {
        [Inject]
        readonly IFieldModel _fieldModel;

        [Inject]
        readonly IItemsPool _itemsPool;

        [Inject]
        readonly SandMechanicView _sandMechanicView;

        [Inject]
        readonly SpheresController _spheresController;

        [Inject]
        readonly IDragonMechanic _dragonMechanic;

        [Inject]
        readonly FieldGeneratorView _fieldGeneratorView;

        [Inject]
        readonly IInstantiator _instantiator;

        [Inject, HideInInspector]
        public SelectedItem SelectedItemPanel;

        [Inject, HideInInspector]
        public Cells Cells;

        [Inject]
        FieldEditor FieldEditor;

        /// <summary>
        /// Serialized list of palette panels; Start gives every item in them ItemOnClick as its
        /// click callback.
        /// </summary>
        public List<ItemPanel> Panels;

        void Start()
        {
            Panels.ForEach(panel => panel.SetCallback(ItemOnClick));
            Cells.SetCallback(CellOnClick);
            // The grid stays off until ItemOnClick turns it on, so cells take clicks only after an
            // item has been chosen.
            Cells.SetActive(false);
        }

        /// <summary>
        /// Works on a copy made with Instantiate, so the palette original stays in its panel. The
        /// copy, with its BoxCollider off, is what SelectedItemPanel shows and what CellOnClick
        /// later reads the type, colour, level and other settings from.
        /// </summary>
        void ItemOnClick(Item item)
		{
			var newItem = Instantiate(item);
		    newItem.GetComponent<BoxCollider>().enabled = false;
            SelectedItemPanel.SetItem(newItem);
            Cells.SetActive(true);
            FieldEditor.Show(false);
		}
        /// <summary>
        /// Ends placement: SelectedItem.Show(false) slides the panel out and destroys the held
        /// copy, and the grid is turned off so cell clicks stop.
        /// </summary>
        public void SelectedItemOnClick()
        {
            SelectedItemPanel.Show(false);
            Cells.SetActive(false);
        }

        /// <summary>
        /// Applies the held item to the clicked cell. A cell has three layers, the main Item,
        /// Blockers over it and Substrates under it, with the last two keyed by item type. Most
        /// cases release whatever holds the target slot to the pool, then add a fresh pooled item
        /// built from the held item's settings. Cases that need a main item or reject a clash
        /// return early, which also skips the background refresh at the end. The held item is cast
        /// to the subclass its type implies, so each palette item must be of that subclass.
        /// </summary>
        void CellOnClick(ItemCoords coords)
        {
            var selectedItem = SelectedItemPanel.Item;

            var cell = _fieldModel.GetCell(coords);
            switch (selectedItem.ItemType)
            {
                // Tile covers two palette kinds: a ColorableItem sets the colour and keeps any
                // super type already on the cell, while a SuperableItem sets the super type and
                // keeps the existing tile's colour. They are separate Item subclasses, so at most
                // one branch runs per click.
                case ItemType.Tile:
                    if(selectedItem is ColorableItem)
                    {
                        var superType = SuperType.Simple;
                        // Example: a cell whose item has the superable property with a non-Simple
                        // SuperType gets a new tile in the chosen colour with that same super
                        // type; an empty cell, or one whose item lacks the property, gets a Simple
                        // tile.
                        if(cell.Item != null)
                        {
                            var superable = cell.Item.GetSuperableProperty();
                            if (superable != null)
                                superType = superable.SuperType;

                            _itemsPool.ReleaseItem(cell.Item);
                        }

                        var tile = _itemsPool.GetItem(ItemType.Tile, new TileData((selectedItem as ColorableItem).Color, superType), coords, ItemInitializationType.AtRuntime);
                        _fieldModel.AddAsItem(tile, coords);
                    }   
                    
                    if(selectedItem is SuperableItem)
                    {
                        // The colour is taken from the current tile, so a super type can only go
                        // onto an existing tile; any other cell is left unchanged.
                        if (cell.Item == null || cell.Item.ItemType != ItemType.Tile)
                            return;

                        var color = cell.Item.GetColorableProperty().Color;
                        _itemsPool.ReleaseItem(cell.Item);
                        var tile = _itemsPool.GetItem(ItemType.Tile, new TileData(color, (selectedItem as SuperableItem).SuperType), coords, ItemInitializationType.AtRuntime);
                        _fieldModel.AddAsItem(tile, coords);
                    }
                    break;
                // Like most main-item cases below, any current main item goes back to the pool and
                // the new one takes its place; blockers and substrates are not touched.
                case ItemType.Owl:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var owl = _itemsPool.GetItem(ItemType.Owl, new OwlData((selectedItem as ColorableItem).Color), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(owl, coords);
                    break;
                // A cat needs a Tile or Bomb under it. An existing cat blocker is released and
                // removed from the dictionary first, so a second click swaps it for a cat of the
                // new type.
                case ItemType.Cat:
                    if (cell.Item == null || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
                        return;

                    if(cell.Blockers.ContainsKey(ItemType.Cat))
                    {
                        _itemsPool.ReleaseItem(cell.Blockers[ItemType.Cat]);
                        cell.Blockers.Remove(ItemType.Cat);
                    }

                    var cat = _itemsPool.GetItem(ItemType.Cat, new CatData((selectedItem as CatItem).CatType), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsBlocker(cat, coords);
                    break;
                case ItemType.DownItem:
                    if(cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var item = _itemsPool.GetItem(ItemType.DownItem, new DownItemData((selectedItem as DownItem).DownItemType), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(item, coords);
                    break;
                case ItemType.Bug:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var bug = _itemsPool.GetItem(ItemType.Bug, new BugData(), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(bug, coords);
                    break;
                case ItemType.Rune:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var rune = _itemsPool.GetItem(ItemType.Rune, new RuneData(), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(rune, coords);
                    break;
                // Plates live in the substrate layer; an existing plate is released while the main
                // item and blockers stay. The level comes from the held LevelableItem, which
                // ItemPanelWithInputField can set from its text field.
                case ItemType.Plate:
                    if(cell.Substrates.ContainsKey(ItemType.Plate))
                    {
                        _itemsPool.ReleaseItem(cell.Substrates[ItemType.Plate]);
                    }

                    var plate = _itemsPool.GetItem(ItemType.Plate, new PlateData((selectedItem as LevelableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsSubstrate(plate, coords);
                    break;
                case ItemType.Bomb:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var bomb = _itemsPool.GetItem(ItemType.Bomb, new BombData((selectedItem as LevelableAndColorableItem).Color, (selectedItem as LevelableAndColorableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(bomb, coords);
                    break;
                case ItemType.Medallion:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var medallion = _itemsPool.GetItem(ItemType.Medallion, new MedallionData((selectedItem as MedallionItem).Type), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(medallion, coords);
                    break;
                // Sand is a blocker with three guards, any of which leaves the cell unchanged: no
                // sand may already be there, the main item's type must be in the view's
                // AvailableMainItems, and every blocker already on the cell must have a type
                // listed in AvailableLockItems. An empty cell fails the second check.
                case ItemType.Sand:
                    if (cell.Blockers.ContainsKey(ItemType.Sand))
                        return;

                    if (cell.Item == null || !_sandMechanicView.AvailableMainItems.Contains(cell.Item.ItemType))
                        return;

                    foreach (var itemPair in cell.Blockers)
                    {
                        if (!_sandMechanicView.AvailableLockItems.Contains(itemPair.Key))
                            return;
                    }

                    var sand = _itemsPool.GetItem(ItemType.Sand, new SandData(), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsBlocker(sand, coords);
                    break;
                case ItemType.Skull:
                    // A skull is not placed over another skull; any other item is released first.
                    if (cell.Item != null && cell.Item.ItemType == ItemType.Skull)
                        return;

                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var skull = _itemsPool.GetItem(ItemType.Skull, new SkullData((selectedItem as LevelableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(skull, coords);
                    break;
                // Chest, and Chain below, need a main item to cover and replace only a blocker of
                // their own type, keeping other blockers; the level comes from the held
                // LevelableItem.
                case ItemType.Chest:
                    if (cell.Item == null)
                        return;

                    if(cell.Blockers.ContainsKey(ItemType.Chest))
                    {
                        _itemsPool.ReleaseItem(cell.Blockers[ItemType.Chest]);
                        cell.Blockers.Remove(ItemType.Chest);
                    }

                    var chest = _itemsPool.GetItem(ItemType.Chest, new ChestData((selectedItem as LevelableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsBlocker(chest, coords);
                    break;
                case ItemType.Chain:
                    if (cell.Item == null)
                        return;

                    if (cell.Blockers.ContainsKey(ItemType.Chain))
                    {
                        _itemsPool.ReleaseItem(cell.Blockers[ItemType.Chain]);
                        cell.Blockers.Remove(ItemType.Chain);
                    }

                    var chain = _itemsPool.GetItem(ItemType.Chain, new ChainData((selectedItem as LevelableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsBlocker(chain, coords);
                    break;
                case ItemType.Spirit:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var spirit = _itemsPool.GetItem(ItemType.Spirit, new SpiritData((selectedItem as LevelableAndColorableItem).Color, (selectedItem as LevelableAndColorableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(spirit, coords);
                    break;
                case ItemType.Clover:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var clover = _itemsPool.GetItem(ItemType.Clover, new CloverData((selectedItem as LevelableItem).Level), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem( clover, coords);
                    break;
                case ItemType.Parrot:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var parrot = _itemsPool.GetItem(ItemType.Parrot, new ParrotData((selectedItem as ColorableItem).Color), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(parrot, coords);
                    break;
                case ItemType.CatBox:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var catBox = _itemsPool.GetItem(ItemType.CatBox, new CatBoxData(), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(catBox, coords);
                    break;
                // A totem fills a 2 by 2 square made of the clicked cell and its neighbours at I+1
                // and J+1. Both indices go through the same IsCorrectCoord check, and a click
                // whose I+1 or J+1 fails it is ignored.
                case ItemType.Totem:
                    if (!_fieldModel.IsCorrectCoord(coords.I + 1) || !_fieldModel.IsCorrectCoord(coords.J + 1))
                        return;

                    var controller = _instantiator.Instantiate<TotemController>();
                    var coords2 = new List<ItemCoords> { coords, new ItemCoords(coords.I + 1, coords.J), new ItemCoords(coords.I, coords.J + 1), new ItemCoords(coords.I + 1, coords.J + 1) };
                    // If any of the four cells already holds a totem, nothing is placed.
                    foreach (var coord in coords2)
                    {
                        if (_fieldModel.GetCell(coord).Blockers.ContainsKey(ItemType.Totem))
                            return;
                    }

                    // The index in coords2 becomes the TotemType value, so the list order decides
                    // each piece: 0 is the clicked cell, 1 is at I+1, 2 at J+1 and 3 at the
                    // diagonal. All four share the one controller made above.
                    for (int i = 0; i < coords2.Count; i++)
                    {
                        var totem = _itemsPool.GetItem(ItemType.Totem, new TotemData(), coords2[i], ItemInitializationType.AtRuntime) as Totem;
                        totem.Initialize((TotemType)i, controller);
                        _fieldModel.AddAsBlocker(totem, coords2[i]);
                    }
                    break;
                // The sphere count is taken before the new sphere is added; if the field had none,
                // OpenMinIndexSpheres is called once this first one is in place, and later spheres
                // skip it. Spheres, like dragons, are created with AtStart rather than AtRuntime.
                case ItemType.Sphere:
                    int sphereCount = _fieldModel.GetAllItems<Sphere>(ItemType.Sphere, ItemCategory.Main).Count;

                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }

                    var sphere = _itemsPool.GetItem(ItemType.Sphere, new SphereData((selectedItem as LevelableItem).Level), coords, ItemInitializationType.AtStart) as Sphere;
                    _fieldModel.AddAsItem(sphere, coords);
                    
                    if(sphereCount == 0)
                    {
                        _spheresController.OpenMinIndexSpheres();
                    }
                    break;


                // Dragons form linked chains of blockers and need a main item under them. The 3 by
                // 3 square around the click, the clicked cell included, is searched for a dragon
                // with no Next link, the end of a chain. If one is found, the new dragon gets a
                // Prev link to its coords and the old one a Next link to the new coords, extending
                // the chain; otherwise the new dragon starts a chain with no links.
                // InitializeDragons then runs over the result.
                case ItemType.Dragon:
                    if (cell.Item == null)
                    {
                        return;
                    }

                    var cells = GetSquareCells(coords);
                    var findCell =
                        cells.FirstOrDefault(
                            i => i.Blockers.ContainsKey(ItemType.Dragon) && (i.Blockers[ItemType.Dragon] as Dragon).Data.Next == null);
                    Dragon existingDragon = null;
                    if (findCell != null)
                    {
                        existingDragon = findCell.Blockers[ItemType.Dragon] as Dragon;
                    }

                    DragonLinkData linkData = null;
                    if (existingDragon != null)
                    {
                        linkData = new DragonLinkData(DragonLinkType.Prev, existingDragon.Coords);
                    }
                    
                    var dragon = _itemsPool.GetItem(ItemType.Dragon, new DragonData(null, linkData), coords, ItemInitializationType.AtStart) as Dragon;
                    _fieldModel.AddAsBlocker(dragon, coords);
                    
                    if (existingDragon != null)
                    {
                        existingDragon.Data.Next = new DragonLinkData(DragonLinkType.Next, coords);
                    }

                    _dragonMechanic.InitializeDragons();

                    break;

                
                // A hole clears the whole cell: the main item, every blocker and every substrate
                // go back to the pool and both dictionaries are emptied before the hole is added.
                // RoundedHole below does the same with its own item type.
                case ItemType.Hole:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }
                    foreach (var blocker in cell.Blockers)
                    {
                        _itemsPool.ReleaseItem(blocker.Value);
                    }

                    cell.Blockers.Clear();
                    if (cell.Substrates != null && cell.Substrates.Count > 0)
                    {
                        foreach (var substrate in cell.Substrates.Values)
                        {
                            _itemsPool.ReleaseItem(substrate);
                        }

                        cell.Substrates.Clear();
                    }
                    var hole = _itemsPool.GetItem(ItemType.Hole, new HoleData(), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(hole, coords);
                    break;
                
                case ItemType.RoundedHole:
                    if (cell.Item != null)
                    {
                        _itemsPool.ReleaseItem(cell.Item);
                    }
                    foreach (var blocker in cell.Blockers)
                    {
                        _itemsPool.ReleaseItem(blocker.Value);
                    }

                    cell.Blockers.Clear();
                    if (cell.Substrates != null && cell.Substrates.Count > 0)
                    {
                        foreach (var substrate in cell.Substrates.Values)
                        {
                            _itemsPool.ReleaseItem(substrate);
                        }

                        cell.Substrates.Clear();
                    }
                    var roundedHole = _itemsPool.GetItem(ItemType.RoundedHole, new RoundedHoleData(), coords, ItemInitializationType.AtRuntime);
                    _fieldModel.AddAsItem(roundedHole, coords);
                    break;
            }

            // Refreshes the background tile under the cell. BackgroundLines is indexed by J and
            // then I, the reverse of Cells in GetSquareCells. The tile is hidden when the cell now
            // holds a Hole or RoundedHole and shown otherwise, and its scale is set back to one.
            var field = _fieldGeneratorView.BackgroundLines[coords.J].Item[coords.I];
            field.SetActive(!_fieldModel.GetCell(coords).IsAnyHole());
            field.transform.localScale = Vector3.one;
        }

        List<global::Game.Field.Cell> GetSquareCells(ItemCoords coords)
        {
            var resList = new List<global::Game.Field.Cell>();
            for (int i = coords.I - 1; i <= coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i))
                {
                    continue;
                }
                for (int j = coords.J - 1; j <= coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j))
                    {
                        continue;
                    }
                    resList.Add(_fieldModel.Cells[i, j]);
                }
            }

            return resList;
        }
    }
}
