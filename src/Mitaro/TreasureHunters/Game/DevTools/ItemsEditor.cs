/*
 * Dev-tool editor that changes the live field one cell at a time. A palette tap (ItemOnClick) puts
 * a copy of the tapped entry into the SelectedItem panel and reveals the cell grid. A cell tap
 * (CellOnClick) then reads that copy and branches on its ItemType. For most types it returns the
 * item already in the matching slot of the cell to the items pool, takes a new one from the pool
 * and registers it with the field model as main item, blocker or substrate. SelectedItemOnClick
 * hides the panel and the grid again. After every completed placement the cell's background line
 * is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.DevTools.Panels;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Mechanics;
using UnityEngine;
using Zenject;
using Item = Mitaro.TreasureHunters.Game.DevTools.Panels.Item;
using Object = UnityEngine.Object;

namespace Mitaro.TreasureHunters.Game.DevTools
{
	public class ItemsEditor : MonoBehaviour
	{
		[Inject]
		private readonly IFieldModel _fieldModel;
		[Inject]
		private readonly IItemsPool _itemsPool;
		[Inject]
		private readonly SandMechanicView _sandMechanicView;
		[Inject]
		private readonly SpheresController _spheresController;
		[Inject]
		private readonly IDragonMechanic _dragonMechanic;
		[Inject]
		private readonly FieldGeneratorView _fieldGeneratorView;
		
		[HideInInspector]
		[Inject]
		public SelectedItem SelectedItemPanel;
		[Inject]
		[HideInInspector]
		public Cells Cells;
		[Inject]
		private FieldEditor FieldEditor;
		public List<ItemPanel> Panels;

		private void Start()
		{
			// The cell grid stays hidden until a palette entry is chosen in ItemOnClick.
			Cells.SetActive(false);
		}

		private void ItemOnClick(Item item)
		{
			// A copy is shown so the palette entry stays where it is. The copy's collider is
			// disabled so it takes no taps, and SelectedItem.Show(false) later destroys it.
			Item selectedItem = Instantiate(item);
			selectedItem.GetComponent<BoxCollider>().enabled = false;
			SelectedItemPanel.SetItem(selectedItem);

			Cells.SetActive(true);
			FieldEditor.Show(false);
		}

		public void SelectedItemOnClick()
		{
			SelectedItemPanel.Show(false);
			Cells.SetActive(false);
		}

		/// <summary>
		/// Expects ItemOnClick to have filled SelectedItemPanel.Item first, because its ItemType is
		/// read without a null check. Every early return below also skips the background-line
		/// refresh at the end.
		/// </summary>
		private void CellOnClick(ItemCoords coords)
		{
			var selectedItem = SelectedItemPanel.Item;
			Cell cell = _fieldModel.GetCell(coords);

			switch (selectedItem.ItemType)
			{
				case ItemType.Tile:
					// Coloured tile: the super type of the current item is kept, falling back to
					// Simple when the cell is empty or its item has no superable property. So a
					// tile of colour A with super type S, tapped with colour B, becomes a colour-B
					// tile with S. The old item goes back to the pool before the new tile is
					// taken.
					if (selectedItem is ColorableItem)
					{
						var superType = SuperType.Simple;

						if (cell.Item != null)
						{
							var superableProperty = cell.Item.GetSuperableProperty();
							if (superableProperty != null)
							{
								superType = superableProperty.SuperType;
							}

							_itemsPool.ReleaseItem(cell.Item);
						}

						var tile = _itemsPool.GetItem(ItemType.Tile, new TileData(((ColorableItem)selectedItem).Color, superType), coords, ItemInitializationType.AtRuntime);
						_fieldModel.AddAsItem(tile, coords);

					}
					// Super-type tile: needs a tile already in the cell. Its colour is kept and
					// only the super type changes; on any other cell the tap is ignored.
					if (selectedItem is SuperableItem )
					{
						if ( cell.Item == null || cell.Item.ItemType != ItemType.Tile )
							return;

						var color = cell.Item.GetColorableProperty().Color;
						_itemsPool.ReleaseItem(cell.Item);
						var tile = _itemsPool.GetItem(ItemType.Tile, new TileData(color, ((SuperableItem)selectedItem).SuperType), coords, ItemInitializationType.AtRuntime);
						_fieldModel.AddAsItem(tile, coords);
					}
					break;
				// Owl replaces any main item; the palette entry must be a ColorableItem, whose
				// colour the owl takes.
				case ItemType.Owl:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var owl = _itemsPool.GetItem(ItemType.Owl, new OwlData(((ColorableItem)selectedItem).Color), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(owl, coords);
					break;
				case ItemType.Cat:
					// && binds tighter than ||, so the cat is refused when the cell is empty or
					// holds anything but a tile or bomb. A cat already on the cell is returned to
					// the pool and removed from Blockers first, which keeps one cat per cell.
					if (cell.Item == null || cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb)
					{
						return;
					}
					if (cell.Blockers.ContainsKey(ItemType.Cat))
					{
						_itemsPool.ReleaseItem(cell.Blockers[ItemType.Cat]);
						cell.Blockers.Remove(ItemType.Cat);
					}
					var cat = _itemsPool.GetItem(ItemType.Cat, new CatData(((CatItem)selectedItem).CatType), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsBlocker(cat, coords);
					break;
				case ItemType.DownItem:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var downItem = _itemsPool.GetItem(ItemType.DownItem, new DownItemData(((DownItem)selectedItem).DownItemType), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(downItem, coords);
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
				case ItemType.Plate:
					// Plate is a substrate: it leaves the main item and blockers alone and only
					// replaces an existing plate.
					if (cell.Substrates.ContainsKey(ItemType.Plate))
					{
						_itemsPool.ReleaseItem(cell.Substrates[ItemType.Plate]);
					}
					var plate = _itemsPool.GetItem(ItemType.Plate, new PlateData(((LevelableItem)selectedItem).Level), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsSubstrate(plate, coords);
					break;
				case ItemType.Treasure:
					if (cell.Substrates.ContainsKey(ItemType.Treasure))
					{
						_itemsPool.ReleaseItem(cell.Substrates[ItemType.Treasure]);
					}
					// Treasure data is built with default coordinates, not the tapped ones.
					var treasure = _itemsPool.GetItem(ItemType.Treasure, new TreasureData(default(ItemCoords)), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsSubstrate(treasure, coords);
					break;
				case ItemType.Bomb:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					// Both the level and the colour come from the LevelableAndColorableItem entry.
					var bomb = _itemsPool.GetItem(ItemType.Bomb, new BombData(((LevelableAndColorableItem)selectedItem).Color, ((LevelableAndColorableItem)selectedItem).Level), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(bomb, coords);
					break;
				case ItemType.Medallion:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var medallion = _itemsPool.GetItem(ItemType.Medallion, new MedallionData(((MedallionItem)selectedItem).Type), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(medallion, coords);
					break;
				case ItemType.Sand:
					// Sand is added on top of what is there and never replaces anything. The cell
					// must have no sand and must hold a main item whose type is in
					// AvailableMainItems. Every blocker already present must also be of a type in
					// AvailableLockItems. Failing any of these checks leaves the cell as it was.
					if (cell.Blockers.ContainsKey(ItemType.Sand))
					{
						return;
					}
					if (cell.Item == null)
					{
						return;
					}
					if (!_sandMechanicView.AvailableMainItems.Contains(cell.Item.ItemType))
					{
						return;
					}
					foreach (var pair in cell.Blockers)
					{
						if (!_sandMechanicView.AvailableLockItems.Contains(pair.Key))
						{
							return;
						}
					}
					var sand = _itemsPool.GetItem(ItemType.Sand, new SandData(), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsBlocker(sand, coords);
					break;
				case ItemType.Chest:
					// Chest, and Chain below, need a main item under them and replace an existing
					// blocker of the same type, so there is one per cell.
					if (cell.Item == null)
					{
						return;
					}
					if (cell.Blockers.ContainsKey(ItemType.Chest))
					{
						_itemsPool.ReleaseItem(cell.Blockers[ItemType.Chest]);
						cell.Blockers.Remove(ItemType.Chest);
					}
					var chest = _itemsPool.GetItem(ItemType.Chest, new ChestData(((LevelableItem)selectedItem).Level), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsBlocker(chest, coords);
					break;
				case ItemType.Chain:
					if (cell.Item == null)
					{
						return;
					}
					if (cell.Blockers.ContainsKey(ItemType.Chain))
					{
						_itemsPool.ReleaseItem(cell.Blockers[ItemType.Chain]);
						cell.Blockers.Remove(ItemType.Chain);
					}
					var chain = _itemsPool.GetItem(ItemType.Chain, new ChainData(((LevelableItem)selectedItem).Level), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsBlocker(chain, coords);
					break;
				case ItemType.Spirit:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var spirit = _itemsPool.GetItem(ItemType.Spirit, new SpiritData(((LevelableAndColorableItem)selectedItem).Color, ((LevelableAndColorableItem)selectedItem).Level), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(spirit, coords);
					break;
				case ItemType.Clover:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var clover = _itemsPool.GetItem(ItemType.Clover, new CloverData(((LevelableItem)selectedItem).Level), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(clover, coords);
					break;
				case ItemType.Parrot:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var parrot = _itemsPool.GetItem(ItemType.Parrot, new ParrotData(((ColorableItem)selectedItem).Color), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(parrot, coords);
					break;
				case ItemType.CatBox:
					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					var catBox = _itemsPool.GetItem(ItemType.CatBox, new CatBoxData(), coords,
						ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(catBox, coords);
					break;
				case ItemType.Totem:
					if (!_fieldModel.IsCorrectCoords(coords.I + 1, coords.J + 1))
					{
						return;
					}
					var totemController = new TotemController();
					var totemCoords = new List<ItemCoords>()
					{
						coords,
						new ItemCoords(coords.I + 1, coords.J),
						new ItemCoords(coords.I, coords.J + 1),
						new ItemCoords(coords.I + 1, coords.J + 1),
					};
					foreach (var itemCoord in totemCoords)
					{
						if (_fieldModel.GetCell(itemCoord).Blockers.ContainsKey(ItemType.Totem))
						{
							return;
						}
					}
					// Position in totemCoords fixes each piece's TotemType: (I,J) gets 0, (I+1,J)
					// 1, (I,J+1) 2 and (I+1,J+1) 3. All four pieces share one TotemController and
					// are added over whatever the cells hold.
					for (var i = 0; i < totemCoords.Count; i++)
					{
						var totem = _itemsPool.GetItem(ItemType.Totem, new TotemData(), totemCoords[i], ItemInitializationType.AtRuntime) as Totem;
						totem.Initialize((TotemType)i, totemController);
						_fieldModel.AddAsBlocker(totem, totemCoords[i]);
					}
					break;
				case ItemType.Sphere:
					// Counted before the new sphere is added, so count 0 means this is the first
					// sphere on the field; that is the only case that calls OpenMinIndexSpheres.
					var count = _fieldModel.GetAllItems<Sphere>(ItemType.Sphere, ItemCategory.Main).Count;

					if (cell.Item != null)
					{
						_itemsPool.ReleaseItem(cell.Item);
					}
					// Sphere and Dragon are taken with AtStart initialization, while every other
					// type here uses AtRuntime.
					var sphere = _itemsPool.GetItem(ItemType.Sphere, new SphereData(((LevelableItem)selectedItem).Level), coords, ItemInitializationType.AtStart) as Sphere;
					_fieldModel.AddAsItem(sphere, coords);

					if (count == 0)
					{
						_spheresController.OpenMinIndexSpheres();
					}
					break;
				case ItemType.Dragon:
					if (cell.Item == null)
					{
						return;
					}
					// A dragon needs a main item and links to a nearby chain tail. The first
					// dragon in the 3×3 square around the tap whose Data.Next is null becomes Prev
					// of the new dragon, and its Next is pointed back at the tapped cell. Repeated
					// taps on neighbouring cells therefore extend one chain. InitializeDragons
					// runs after the links are set.
					List<Cell> cells = GetSquareCells(coords);
					Cell dragonCell = cells.FirstOrDefault(i => i.Blockers.ContainsKey(ItemType.Dragon) && (i.Blockers[ItemType.Dragon] as Dragon).Data.Next == null);
					Dragon prevDragon = null;
					if (dragonCell != null)
					{
						prevDragon = dragonCell.Blockers[ItemType.Dragon] as Dragon;
					}
					DragonLinkData prev = null;
					if (prevDragon != null)
					{
						prev = new DragonLinkData(DragonLinkType.Prev, prevDragon.Coords);
					}

					var dragon = _itemsPool.GetItem(ItemType.Dragon, new DragonData(null, prev), coords, ItemInitializationType.AtStart) as Dragon;
					_fieldModel.AddAsBlocker(dragon, coords);

					if (prevDragon != null)
					{
						prevDragon.Data.Next = new DragonLinkData(DragonLinkType.Next, coords);
					}

					_dragonMechanic.InitializeDragons();
					break;
				case ItemType.Hole:
					// A hole clears the cell: the main item, all blockers and all substrates go
					// back to the pool, and both dictionaries are emptied before the hole is added
					// as main item.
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
					var hold = _itemsPool.GetItem(ItemType.Hole, new HoleData(), coords, ItemInitializationType.AtRuntime);
					_fieldModel.AddAsItem(hold, coords);
					break;
					
				case ItemType.RoundedHole:
					// The same clearing as for Hole, followed by adding a RoundedHole as main
					// item.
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
			
			// BackgroundLines is indexed by J, then by I. The line is hidden while the cell holds
			// a Hole or RoundedHole and shown otherwise, with its scale reset to one.
			var backgroundLine = _fieldGeneratorView.BackgroundLines[coords.J].Item[coords.I];
			backgroundLine.SetActive(!_fieldModel.GetCell(coords).IsAnyHole());
			backgroundLine.transform.localScale = Vector3.one;
		}

		private List<Cell> GetSquareCells(ItemCoords coords)
		{
			var list = new List<Cell>();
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
					list.Add(_fieldModel.Cells[i, j]);
				}
			}

			return list;
		} 
	}
}
