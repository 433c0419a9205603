/*
 * Converts one grid cell between its list of ItemModel entries and a flat JSON object of
 * level-file keys, in both directions. ToJson walks Items and writes keys for each item kind.
 * ReadFromJson reads keys in a fixed order and appends items, so the Items order after reading
 * follows that order rather than the file's. Several item kinds share the tile key and are told
 * apart on reading by exact value or by prefix. Group items (stone eater, treasure, totem) use the
 * cell's coords to decide which cell writes or reports the group, and reading hands those cells
 * back to the caller through callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Beams;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.External;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Treasures;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Main.DownItems;
using Scenes.Match3.Items.Main.Medallions;
using Scenes.Match3.Items.Substrates.Treasures;
using DrareRen.Match3;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Rows.Cells
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;
    using CatType = global::DrareRen.Match3.CatType;

	[Serializable]
	public class CellModel
	{
		/// <summary>
		/// Keys of the external level JSON, compared exactly on both read and write, so changing
		/// one changes the file format.
		/// </summary>
		private const string PLATE_KEY = "ice";
		private const string TILE_KEY = "tile";
		private const string SUPERTILE_KEY = "supertile";
		private const string CHAIN_KEY = "lock";
		private const string CHEST_KEY = "box";
		private const string TOTEM_KEY = "wreath";
		private const string CAT_BOX_KEY = "lair";
		private const string CAT_KEY = "yeti";
		private const string SAND_KEY = "snowball";
		private const string BLANK_KEY = "blank";
		private const string PETARD_MOVES_KEY = "petardMoves";
		private const string SPIRITMOVES_KEY = "spiritMoves";
		private const string SPHERE_KEY = "garland";
		private const string SPHERE_INDEX_KEY = "garlandIndex";
		private const string DRAGON_KEY = "snake";
		private const string STONEEATER_KEY = "absorber";
		private const string TREASURE_KEY = "treasure";
		private const string WALL_KEY = "wall";
		private const string WALL_SLOT = "wall_slot";
		private const string SKULL_KEY = "skull";
		private const string SPINNER_CELL_KEY = "spinnerCell";
		private const string MARK_KEY = "label";
		private const string BEAM_KEY = "beams";
		private const string LIANA_KEY = "liana";
		private const string TINA_KEY = "tina";
		private const string BUG_KEY = "elf";
		private const string RUNE_KEY = "diamond";
		
		/// <summary>
		/// Grid position of this cell. It is compared with an item's GroupParentCoords so that only
		/// a group's parent cell writes shared group data, and it is passed to the reading
		/// callbacks.
		/// </summary>
		private Coords _coords;

		public CellModel(Coords coords)
		{
			_coords = coords;
		}

		/// <summary>
		/// ToJson reads this list and ReadFromJson only appends to it, so reading into a non-empty
		/// cell adds to what is already there.
		/// </summary>
		public List<ItemModel> Items = new List<ItemModel>();

		/// <summary>
		/// Builds the cell's JSON with one switch case per item. Wall, Skull, SpinnerCell, the
		/// three generators and Portal write nothing. Any ItemId not listed throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public JSON ToJson()
		{
			var result = new JSON();
			
			// A cell holding none of the Mechanics.MainItems ids is flagged blank, which
			// ReadFromJson uses to skip creating a default tile.
			var blank = !Items.Any(i => DrareRen.Database.Match3.Mechanics.MainItems.Contains(i.ItemId));
			if (blank)
			{
				result.fields.Add(BLANK_KEY, true);
			}
			
			foreach (var item in Items)
			{
				switch (item.ItemId)
				{
					case ItemId.Tile:
						var itemColor = item["ItemColor"].ToEnum<ItemColor>();
						// Colour Any is left out on writing; ReadFromJson treats a missing tile
						// key as any and recreates a random-colour tile.
						if (itemColor != ItemColor.Any)
						{
							result.fields.Add(TILE_KEY, itemColor.ToExternalLowerString());
						}
						
						var superId = item["SuperType"].ToEnum<SuperId>();
						if (superId != SuperId.Simple)
						{
							result.fields.Add(SUPERTILE_KEY, superId.ToExternalLowerString());
						}

						// Mark is optional on tiles, so ContainsParam is checked before the value
						// is read.
						if (item.ContainsParam("Mark") && item["Mark"].ToBool())
						{
							result.fields.Add(MARK_KEY, true);	
						}

						break;
					case ItemId.DownItem:
						result.fields.Add(TILE_KEY, item["DownItemType"].ToEnum<DownItemId>().ToExternalLowerString());
						break;
					case ItemId.Plate:
						result.fields.Add(PLATE_KEY, item["Level"].ToInt());
						break;
					case ItemId.Tina:
						result.fields.Add(TINA_KEY, item["Level"].ToInt());
						break;
					case ItemId.Rune:
						result.fields.Add(TILE_KEY, RUNE_KEY);
						break;
					case ItemId.Cat:
						// Written as the enum's integer; reading creates a Cat only for values
						// above zero.
						result.fields.Add(CAT_KEY, (int)item["CatType"].ToEnum<CatType>());
						break;
					case ItemId.CatBox:
						result.fields.Add(CAT_BOX_KEY, true);
						break;
					case ItemId.Bug:
						result.fields.Add(TILE_KEY, BUG_KEY);
						break;
					case ItemId.Chest:
						result.fields.Add(CHEST_KEY, item["Level"].ToInt());
						break;
					case ItemId.Bomb:
						var colorString = item["ItemColor"].ToEnum<ItemColor>().ToExternalLowerString();
						// The colour is folded into the tile value: a red bomb gives tile
						// "petard_red", with its timer stored under petardMoves.
						result.fields.Add(TILE_KEY, "petard_" + colorString);
						result.fields.Add(PETARD_MOVES_KEY, item["Timer"].ToInt());
						break;
					case ItemId.Totem:
						// Only the group's parent cell writes the flag; other cells covered by the
						// same totem write nothing for it.
						if (_coords == item["GroupParentCoords"].ToCoords())
						{
							result.fields.Add(TOTEM_KEY, true);
						}
						break;
					case ItemId.Chain:
						result.fields.Add(CHAIN_KEY, item["Level"].ToInt());
						break;
					case ItemId.Owl:
						var itemColorOwl = item["ItemColor"].ToEnum<ItemColor>();
						result.fields.Add(TILE_KEY, "bird_" + itemColorOwl.ToExternalLowerString());
						break;
					case ItemId.Spirit:
						var itemColorSpirit = item["ItemColor"].ToEnum<ItemColor>();
						result.fields.Add(TILE_KEY, "spirit_" + itemColorSpirit.ToExternalLowerString());
						result.fields.Add(SPIRITMOVES_KEY, item["Moves"].ToInt());
						break;
					case ItemId.Medallion:
						// The medallion enum is written as its integer after the prefix, so value
						// 3 becomes "cookie_3".
						result.fields.Add(TILE_KEY, "cookie_" + (int)item["MedallionType"].ToEnum<MedallionId>());
						break;
					// Sand and Liana both write the liana key, so either comes back as a Liana
					// item when read.
					case ItemId.Sand:
					case ItemId.Liana:
						result.fields.Add(LIANA_KEY, true);
						break;
					case ItemId.Clover:
						result.fields.Add(TILE_KEY, "sweet_" + item["Level"].ToInt());
						break;
					case ItemId.Parrot:
						var itemColorOParrot = item["ItemColor"].ToEnum<ItemColor>();
						result.fields.Add(TILE_KEY, "elf_girl_" + itemColorOParrot.ToExternalLowerString());
						break;
					case ItemId.Wall:
						break;
					case ItemId.Sphere:
						result.fields.Add(SPHERE_KEY, true);
						result.fields.Add(SPHERE_INDEX_KEY, item["Index"].ToInt());
						break;
					case ItemId.Dragon:
						result.fields.Add(DRAGON_KEY, new JSON(item["Data"]));
						break;
					case ItemId.StoneEater:
						// As with the totem, only the parent cell writes the absorber task list.
						if (item["GroupParentCoords"].ToCoords() == _coords)
						{
							result.fields.Add(STONEEATER_KEY, new StoneEaterModel(new JSON(item["Data"])).Tasks.ToArray());	
						}
						break;
					case ItemId.Treasure:
						result.fields.Add(TREASURE_KEY, new TreasureModel(item["GroupParentCoords"].ToCoords(), item["TreasureType"].ToEnum<Scenes.Match3.Items.Substrates.Treasures.TreasureId>()).ToJson());
						break;
					case ItemId.Skull:
						break;
					case ItemId.SpinnerCell:
						break;
					case ItemId.ParrotGenerator:
						break;
					case ItemId.BugGenerator:
						break;
					case ItemId.OwlGenerator:
						break;
					case ItemId.Beam:
						var beamModel = new BeamModel();
						// Beam items in one cell share one beams entry. An existing entry is read
						// back into a BeamModel, removed, and re-added with this item's edge
						// appended, so two Beam items give one entry holding both edge types.
						if (result.fields.ContainsKey(BEAM_KEY))
						{
							beamModel = new BeamModel(result.ToJSON(BEAM_KEY));
							result.fields.Remove(BEAM_KEY);
						}
						var edgeType = item["EdgeType"].ToEnum<EdgeType>();
						beamModel.EdgeTypes.Add(edgeType);
						result.fields.Add(BEAM_KEY, beamModel.ToJson());
						break;
					case ItemId.Portal:
						break;
					case ItemId.Mark:
						// A tile whose Mark param is set may already have written the label key,
						// so the separate Mark item adds the key only when it is absent.
						if (!result.fields.ContainsKey(MARK_KEY))
						{
							result.fields.Add(MARK_KEY, true);
						}
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			} 
			
			return result;
		}

		/// <summary>
		/// Fills Items from one cell of level JSON. Numeric keys count only when above zero, so a
		/// level of 0 or a missing key adds nothing. The three callbacks are invoked during reading
		/// to report this cell's coords, or its treasure, for group items.
		/// </summary>
		public void ReadFromJson(JSON jsonObject, Action<Coords> onStoneEaterReading, Action<TreasureModel> onLastTreasureCellReading, Action<Coords> onTotemReading)
		{
			var hasPlateInfo = jsonObject.ToInt(PLATE_KEY) > 0;
			if (hasPlateInfo)
			{
				Items.Add(new ItemModel(ItemId.Plate,
					new ItemModel.Param("Level", jsonObject.ToInt(PLATE_KEY).ToString())));
			}
			
			var hasTinaInfo = jsonObject.ToInt(TINA_KEY) > 0;
			if (hasTinaInfo)
			{
				// The tina level is read into a Tina item.
				Items.Add(new ItemModel(ItemId.Tina,
					new ItemModel.Param("Level", jsonObject.ToInt(TINA_KEY).ToString())));
			}

			var tileType = jsonObject.ToString(TILE_KEY);
			// No tile key means colour any. The tile check below turns this into a random-colour
			// tile unless another flag suppresses it.
			if (string.IsNullOrEmpty(tileType))
			{
				tileType = ExternalColor.Any.ToLowerString();
			}

			var colors = Enum.GetValues(typeof(ExternalColor));

			var hasSphereInfo = jsonObject.ToBoolean(SPHERE_KEY);
			if (hasSphereInfo)
			{
				var sphereIndex = jsonObject.ToInt(SPHERE_INDEX_KEY);
				Items.Add(new ItemModel(ItemId.Sphere, new ItemModel.Param("Index", sphereIndex.ToString())));
			}

			var hasPortalInfo = jsonObject.fields.ContainsKey("portal");
			if (hasPortalInfo)
			{
				var portalTypeAsString = jsonObject.ToString("portal");
				// Any value other than "out", including an empty one, is taken as an entrance.
				var portalType = portalTypeAsString == "out" ? PortalType.Out : PortalType.In;
				int id;
				if (portalType == PortalType.Out)
				{
					id = jsonObject.ToInt("portalIndex");
				}
				else
				{
					// An entrance takes its id from the "out" field of the first link only, and
					// indexing fails if the array is empty.
					var ports = jsonObject.ToArray<JSON>("portalLinks");
					id = ports[0].ToInt("out");
				}
				// Entrances get edge Left and exits get edge Right.
				var edgeType = portalType == PortalType.In ? EdgeType.Left : EdgeType.Right;
				Items.Add(new ItemModel(ItemId.Portal, 
					new ItemModel.Param("Id", id), 
					new ItemModel.Param(portalType), 
					new ItemModel.Param(edgeType)));
			}
			
			var hasStoneEaterInfo = jsonObject.fields.ContainsKey(STONEEATER_KEY);
			if (hasStoneEaterInfo)
			{
				var rawStoneEaterInfo = jsonObject.ToArray<string>(STONEEATER_KEY);
				var stoneEaterModel = new StoneEaterModel(rawStoneEaterInfo);
				Items.Add(new ItemModel(ItemId.StoneEater, 
					new ItemModel.Param("Data", stoneEaterModel.ToJson().serialized)
				));
				// The callback runs after the item is added, so the caller already sees the stone
				// eater in Items.
				onStoneEaterReading.Invoke(_coords);
			}
			
			var hasCatBoxInfo = jsonObject.ToBoolean(CAT_BOX_KEY);
			if (hasCatBoxInfo)
			{
				Items.Add(new ItemModel(ItemId.CatBox));
			}
			
			// A stone eater cell stops here. Tile, chain, chest, cat, liana, dragon, treasure,
			// totem, beam and down-item keys are not read, while plate, tina, sphere, portal and
			// cat box above already were.
			var containsStoneEater = Items.Any(i => i.ItemId == ItemId.StoneEater);
			if (containsStoneEater)
			{
				return;
			}

			var hasBlankInfo = jsonObject.ToBoolean(BLANK_KEY);
			// Blank, cat box and sphere cells get no colour tile and no mark, but the keys below
			// are still read for them.
			if (!hasBlankInfo && !hasCatBoxInfo && !hasSphereInfo && !hasStoneEaterInfo)
			{
				var isTile = false;
				// The tile value counts as a colour only if it equals the lower-case name of some
				// ExternalColor, such as "yellow". Prefixed values such as "bird_red" match none
				// and skip this branch.
				foreach (var color in colors)
				{
					isTile |= ((ExternalColor)color).ToLowerString() == tileType;
				}
				if (isTile)
				{
					var superTypeExternalString = jsonObject.ToString(SUPERTILE_KEY);
					var superId = SuperId.Simple;
					if (!string.IsNullOrEmpty(superTypeExternalString))
					{
						superId = SuperTypeConverter.ToInternalSuperTypeFromExternalLowerString(superTypeExternalString);
					}
					
					// The colour name goes through FirstCharToUpper to match the enum name and is
					// then mapped to the internal colour, so "yellow" becomes ItemColor.Orange.
					var itemColor = ColorConverter.ToInternal(((ExternalColor)Enum.Parse(typeof(ExternalColor), tileType.FirstCharToUpper())));
					
					// IsRandomColor is stored as the text of a bool and is true only for colour
					// Any.
					Items.Add(new ItemModel(ItemId.Tile, new ItemModel.Param(itemColor), 
						new ItemModel.Param(superId),
						new ItemModel.Param("IsRandomColor", (itemColor == ItemColor.Any).ToString())));
					
					
					var hasMarkInfo = jsonObject.ToBoolean(MARK_KEY);
					if (hasMarkInfo)
					{
						// The label becomes a separate Mark item here, not the tile's Mark param
						// that ToJson also accepts.
						Items.Add(new ItemModel(ItemId.Mark));
					}
				}
			}

			var hasChainInfo = jsonObject.ToInt(CHAIN_KEY) > 0;
			if (hasChainInfo)
			{
				Items.Add(new ItemModel(ItemId.Chain, new ItemModel.Param("Level", jsonObject.ToInt(CHAIN_KEY).ToString())));
			}

			var hasChestInfo = jsonObject.ToInt(CHEST_KEY) > 0;
			if (hasChestInfo)
			{
				Items.Add(new ItemModel(ItemId.Chest, new ItemModel.Param("Level", jsonObject.ToInt(CHEST_KEY).ToString())));
			}

			var hasCatInfo = jsonObject.ToInt(CAT_KEY) > 0;
			if (hasCatInfo)
			{
				Items.Add(new ItemModel(ItemId.Cat, new ItemModel.Param((CatType) jsonObject.ToInt(CAT_KEY))));
			}

			// The remaining checks test the same tile value, where exact names (elf, diamond) and
			// prefixes each select one item kind; a plain colour value matches none of them.
			if (tileType == BUG_KEY)
			{
				Items.Add(new ItemModel(ItemId.Bug));
			}
			
			if (tileType == RUNE_KEY)
			{
				Items.Add(new ItemModel(ItemId.Rune));
			}
			
			if (tileType.StartsWith("petard_"))
			{
				// Replace removes every occurrence of the text, not only the prefix. The remainder
				// should be a colour name, and an empty remainder gives ItemColor.Any.
				var petardType = tileType.Replace("petard_", string.Empty);
				var petardAnyColor = GetColorFromExternalString(petardType);
				var moves = jsonObject.ToInt(PETARD_MOVES_KEY);
				Items.Add(new ItemModel(ItemId.Bomb, 
					new ItemModel.Param(petardAnyColor),
					new ItemModel.Param("Timer", moves.ToString())));
			}

			if (tileType.StartsWith("spirit_"))
			{
				var spiritType = tileType.Replace("spirit_", string.Empty);
				ItemColor spiritAnyColor = GetColorFromExternalString(spiritType);
				var moves = jsonObject.ToInt(SPIRITMOVES_KEY);
				Items.Add(new ItemModel(ItemId.Spirit, 
					new ItemModel.Param(spiritAnyColor),
					new ItemModel.Param("Moves", moves.ToString())));
			}

			if (tileType.StartsWith("bird_"))
			{
				var owlType = tileType.Replace("bird_", string.Empty);
				var color = GetColorFromExternalString(owlType);
				Items.Add(new ItemModel(ItemId.Owl, new ItemModel.Param(color)));
			}

			if (tileType.StartsWith("sweet_"))
			{
				// The remainder must be an integer: "sweet_2" gives a Clover of level 2, and any
				// other text makes int.Parse throw.
				var sweetType = int.Parse(tileType.Replace("sweet_", string.Empty));
				Items.Add(new ItemModel(ItemId.Clover, new ItemModel.Param("Level", sweetType.ToString())));
			}

			if (tileType.StartsWith("elf_girl_"))
			{
				var parrotType = tileType.Replace("elf_girl_", string.Empty);
				var girlColor = GetColorFromExternalString(parrotType);
				Items.Add(new ItemModel(ItemId.Parrot, new ItemModel.Param(girlColor)));
			}

			if (tileType.StartsWith("cookie_"))
			{
				// The whole tile value, prefix included, is parsed as an ExternalMedallionType
				// name after FirstCharToUpper, then mapped to the internal type.
				var medallion = MedallionTypeConverter.ToInternal(tileType.FirstCharToUpper().ToEnum<ExternalMedallionType>());
				Items.Add(new ItemModel(ItemId.Medallion, new ItemModel.Param(medallion)));
			}

			// The snowball key and the liana key each produce a Liana item, so a cell with both
			// keys gets two.
			var hasLiana = jsonObject.ToBoolean(SAND_KEY);
			if (hasLiana)
			{
				Items.Add(new ItemModel(ItemId.Liana));
			}

			var hasNewLiana = jsonObject.ToBoolean(LIANA_KEY);
			if (hasNewLiana)
			{
				Items.Add(new ItemModel(ItemId.Liana));
			}
			
			if (jsonObject.fields.ContainsKey(DRAGON_KEY))
			{
				Items.Add(new ItemModel(ItemId.Dragon,
					new ItemModel.Param("Data", jsonObject.ToJSON(DRAGON_KEY).serialized)
				));
			}
			
			if (jsonObject.fields.ContainsKey(TREASURE_KEY))
			{
				var jsonTreasureInfo = jsonObject.ToJSON(TREASURE_KEY);
				var treasureModel = new TreasureModel(jsonTreasureInfo);
				Items.Add(new ItemModel(ItemId.Treasure,
					new ItemModel.Param(treasureModel.TreasureId),
					new ItemModel.Param(treasureModel.Coords)));

				// Treasure size comes from the enum name. After "Treasure_" is removed, the first
				// character is the column count and the last is the row count, so a name
				// Treasure_2x3 gives 2 columns and 3 rows.
				var c = treasureModel.TreasureId.ToString().Remove(0, "Treasure_".Length);
				var columnCount = c[0].ToString().ToInt();
				var rowCount = c[c.Length - 1].ToString().ToInt();


				// Only the cell with the treasure's highest column and row fires the callback.
				// With the treasure at column 4, row 1 and size 2 by 3, that is column 5, row 3.
				if (_coords.Column == treasureModel.Coords.Column + columnCount - 1 &&
				    _coords.Row == treasureModel.Coords.Row + rowCount - 1)
				{
					onLastTreasureCellReading.Invoke(treasureModel);
				}
			}
			
			var hasTotemInfo = jsonObject.ToBoolean(TOTEM_KEY);
			if (hasTotemInfo)
			{
				// The totem adds no item here; the caller receives this cell's coords instead.
				onTotemReading.Invoke(_coords);
			}
			
			if (jsonObject.fields.ContainsKey(BEAM_KEY))
			{
				var jsonBeamObject = jsonObject.ToJSON(BEAM_KEY);
				var beam = new BeamModel(jsonBeamObject);
				// Each edge in the beams entry becomes its own Beam item, reversing the merge done
				// in ToJson.
				beam.EdgeTypes.ForEach(e =>
				{
					Items.Add(new ItemModel(ItemId.Beam, 
						new ItemModel.Param(e))
					);
				});
			}

			// Checked against every tile value; only sock, cap and candy map to a down item, and
			// anything else gives None.
			var itemId = DownItemTypeConverter.ToInternal(tileType);
			if (itemId != DownItemId.None)
			{
				Items.Add(new ItemModel(ItemId.DownItem, new ItemModel.Param(itemId)));
			}
		}
		
		/// <summary>
		/// An empty name, as left by a bare prefix like "petard_", yields Any. Any other text must
		/// match an ExternalColor name after FirstCharToUpper, or Enum.Parse throws.
		/// </summary>
		private ItemColor GetColorFromExternalString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return ItemColor.Any;
			}
			
			return ((ExternalColor)Enum.Parse(typeof(ExternalColor), value.FirstCharToUpper())).ToInternal();
		}
	}
}
