/*
 * Builds the starting match-3 board from a level model and keeps the color-roll table used for
 * random tiles. Initialize runs GenerateField, which reads the scene params and loads the level.
 * It then builds the cumulative chance table, resolves random tile colors, places pooled items
 * into a 9x9 field, and attaches cell generators, one owl generator base and the active drop
 * generators. Last, it sets up the bags, rerolls random tiles until the board has a move and no
 * match, and initializes the field view. Centering the field waits for the all-modules-initialized
 * callback, and Dispose disposes the generators the field holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.Events;
using Game_Legacy.FieldGeneration.Events;
using Game_Legacy.GameField;
using Game_Legacy.Matches;
using Match3.Models.Seasons.Levels;
using Match3.Models.Seasons.Levels.Drops.Chancable.Bombs;
using Match3.Models.Seasons.Levels.Drops.Chancable.DownItems;
using Match3.Models.Seasons.Levels.Drops.Chancable.Medallions;
using Match3.Models.Seasons.Levels.Drops.Chancable.Spirits;
using Match3.Models.Seasons.Levels.Drops.DropModel;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V1;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V2;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.Models.Seasons.Levels.TilesDropChances.TilesDropChancesModel;
using ObjectCopying;
using Scenes;
using Scenes.Match3.Fields;
using Scenes.Match3.Fields.Params;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Scenes_Legacy;
using Legacy;
using Legacy.Audio;
using Legacy.Common.PostInitialize;
using Legacy.Localization;
using Legacy.Scene;
using Match3.Pause;
using Match3.Random;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;
using Zenject;
using Object = UnityEngine.Object;

namespace Game_Legacy.FieldGeneration
{
	public class FieldGenerator : IInitializable, IDisposable
	{
		/// <summary>
		/// One color's slice of the roll range: a roll r picks the color when MinValue &lt;= r &lt;
		/// MaxValue. A color whose chance is zero or less keeps 0 and 0 and can never be picked.
		/// </summary>
		public class ChanceData
		{
			public float Chance;

			public float MinValue;

			public float MaxValue;
		}

		private readonly FieldGeneratorView _view;

		private readonly ILevelLoader _levelLoader;

		private readonly IInstantiator _instantiator;

		private readonly IField _field;

		private readonly IItemsPool _itemsPool;

		private readonly IMovesFinder _movesFinder;

		private readonly IMatchesFinder _matchesFinder;

		private AllSceneModulesInitialized _allSceneModulesInitialized;

		private FieldView _fieldView;

		/// <summary>
		/// Color-to-slice table filled by CalculateChances and read by every color roll.
		/// </summary>
		private readonly Dictionary<ItemColor, ChanceData> _chances = new Dictionary<ItemColor, ChanceData>();

		/// <summary>
		/// Sum of all positive chances, used as the upper end of each roll.
		/// </summary>
		private float _maxRange;

		private LevelModel _level;

		private GameParams _gameParams;

		public BackgroundCellLine Bags => _view.BagsLine;

		public LevelModel Level => _level;

		public FieldGenerator(FieldGeneratorView view, ILevelLoader levelLoader, IInstantiator instantiator, IField field, IItemsPool itemsPool, IMovesFinder movesFinder, IMatchesFinder matchesFinder, AllSceneModulesInitialized allSceneModulesInitialized, FieldView fieldView)
		{
			_view = view;
			_levelLoader = levelLoader;
			_instantiator = instantiator;
			_field = field;
			_itemsPool = itemsPool;
			_movesFinder = movesFinder;
			_matchesFinder = matchesFinder;
			_allSceneModulesInitialized = allSceneModulesInitialized;
			_fieldView = fieldView;
		}

		public void Initialize()
		{
			_allSceneModulesInitialized += OnAllSceneModulesInitialized;
			GenerateField();
		}

		public void OnAllSceneModulesInitialized()
		{
			CalculateFieldPositionOffsets();
		}

		/// <summary>
		/// Each collection and each entry is null-checked, so disposing a partly built field skips
		/// whatever was never created.
		/// </summary>
		public void Dispose()
		{
			_allSceneModulesInitialized -= OnAllSceneModulesInitialized;
			if (_field == null)
			{
				return;
			}
			if (_field.Cells != null)
			{
				foreach (Cell cell in _field.Cells)
				{
					if (cell != null && cell.Generator != null)
					{
						cell.Generator.Dispose();
					}
				}
			}
			if (_field.GeneratorBases != null)
			{
				foreach (BaseGeneratorBase generatorBase in _field.GeneratorBases)
				{
					if (generatorBase != null)
					{
						generatorBase.Dispose();
					}
				}
			}
			if (_field.DropGenerators != null)
			{
				foreach (BaseDropGenerator dropGenerator in _field.DropGenerators)
				{
					if (dropGenerator != null)
					{
						dropGenerator.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// The order matters. Colors are resolved in the level model before items are pooled, so
		/// tiles are created with concrete colors. Bags need the placed holes, the move and match
		/// check needs the whole board, and the view is initialized last.
		/// </summary>
		private void GenerateField()
		{
			_gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
			_level = _levelLoader.GetLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			CalculateChances();
			InitializeRandomColors();
			CreateItems();
			CreateGenerators();
			CreateGeneratorsBase();
			CreateDropGenerators();
			SetupBags();
			SetupFieldForPossibleMovesAndMatches();
			GenerateFieldView();
		}

		private void GenerateFieldView()
		{
			_fieldView.Initialize(_field, _gameParams.LevelType);
		}

		private void CalculateFieldPositionOffsets()
		{
			// The board is laid out for 9x9 cells spaced 0.7 units apart, and a smaller level is
			// shifted by half the unused width and height. Example: 7 columns give (9 - 7) * 0.7 /
			// 2 = 0.7 to the right, and 7 rows give 0.7 downward.
			float offsetX = (9 - _level.ColumnsCount) * 0.7f / 2f;
			float offsetY = (9 - _level.RowsCount) * 0.7f / 2f;
			_view.FieldParent.transform.localPosition += new Vector3(offsetX, -offsetY, 0f);
			// Listeners receive the same shift that was just added to the parent's local position.
			EventPublisher.Publish(new FieldParentMoved(offsetX, -offsetY));
		}

		/// <summary>
		/// Lays positive chances end to end in level order. Example: Red 2, Blue 0, Green 3 give
		/// Red [0, 2), Blue left at 0 and 0, Green [2, 5) and _maxRange 5. Dictionary.Add throws on
		/// a repeated color, and _chances is never cleared here, so this runs once per instance.
		/// </summary>
		private void CalculateChances()
		{
			_maxRange = 0f;
			foreach (var tileChance in _level.TilesDropChances.Chances)
			{
				ChanceData chanceData = new ChanceData
				{
					Chance = tileChance.Value
				};
				if (chanceData.Chance > 0f)
				{
					chanceData.MinValue = _maxRange;
					chanceData.MaxValue = _maxRange + chanceData.Chance;
					_maxRange = chanceData.MaxValue;
				}
				_chances.Add(tileChance.Color, chanceData);
			}
		}

		/// <summary>
		/// Rerolls random-colored tiles until a first possible move exists and FindMatches is
		/// empty, so play starts without ready-made matches. The match search runs only once a move
		/// is found. After the 5000th reroll the loop stops without checking again and keeps that
		/// board, which may still lack a move or hold a match. A board with no random tiles never
		/// changes, so it can reach that cap.
		/// </summary>
		private void SetupFieldForPossibleMovesAndMatches()
		{
			bool needRandomize = false;
			int randomizeCount = 0;
			do
			{
				if (needRandomize)
				{
					RandomizeField();
					needRandomize = false;
					randomizeCount++;
					if (randomizeCount >= 5000)
					{
						break;
					}
				}
				List<BaseItem> possibleMove = _movesFinder.GetFirstPossibleMove();
				if (possibleMove == null)
				{
					needRandomize = true;
				}
				if (!needRandomize)
				{
					MatchesContainer matches = _matchesFinder.FindMatches();
					if (!matches.IsEmpty())
					{
						needRandomize = true;
					}
				}
			}
			while (needRandomize);
			Log.Info(string.Format("Field randomizing count - {0}/{1}", randomizeCount, 5000), LogContext.Scene);
		}

		/// <summary>
		/// Each active drop configuration gets one generator, initialized with ObjectCopier.Clone
		/// of that configuration. The generators are appended to the field's drop generators in the
		/// order bombs, down items, runes, medallions, spirits, marks.
		/// </summary>
		private void CreateDropGenerators()
		{
			if (_level.Drops.BombsDrop.IsActive)
			{
				BombDropGenerator bombDropGenerator = _instantiator.Instantiate<BombDropGenerator>();
				bombDropGenerator.Initialize(ObjectCopier.Clone(_level.Drops.BombsDrop));
				_field.DropGenerators.Add(bombDropGenerator);
			}
			if (_level.Drops.DownItemsDrop.IsActive)
			{
				DownItemDropGenerator downItemDropGenerator = _instantiator.Instantiate<DownItemDropGenerator>();
				downItemDropGenerator.Initialize(ObjectCopier.Clone(_level.Drops.DownItemsDrop));
				_field.DropGenerators.Add(downItemDropGenerator);
			}
			if (_level.Drops.RunesDrop.IsActive)
			{
				RuneDropGenerator runeDropGenerator = _instantiator.Instantiate<RuneDropGenerator>();
				runeDropGenerator.Initialize(ObjectCopier.Clone(_level.Drops.RunesDrop));
				_field.DropGenerators.Add(runeDropGenerator);
			}
			if (_level.Drops.MedallionsDrop.IsActive)
			{
				MedallionDropGenerator medallionDropGenerator = _instantiator.Instantiate<MedallionDropGenerator>();
				medallionDropGenerator.Initialize(ObjectCopier.Clone(_level.Drops.MedallionsDrop));
				_field.DropGenerators.Add(medallionDropGenerator);
			}
			if (_level.Drops.SpiritsDrop.IsActive)
			{
				SpiritDropGenerator spiritDropGenerator = _instantiator.Instantiate<SpiritDropGenerator>();
				spiritDropGenerator.Initialize(ObjectCopier.Clone(_level.Drops.SpiritsDrop));
				_field.DropGenerators.Add(spiritDropGenerator);
			}
			if (_level.Drops.MarksDrop.IsActive)
			{
				MarksDropGenerator marksDropGenerator = _instantiator.Instantiate<MarksDropGenerator>();
				marksDropGenerator.Initialize(ObjectCopier.Clone(_level.Drops.MarksDrop));
				_field.DropGenerators.Add(marksDropGenerator);
			}
		}

		/// <summary>
		/// Attaches a generator of the matching class to the cell at each generator model's
		/// coordinates, with separate classes for the three owl model versions. A cell holds one
		/// Generator, so when two models share coordinates the one handled later here is kept.
		/// </summary>
		private void CreateGenerators()
		{
			foreach (OwlsGeneratorV1Model owlModel in _level.Generators.OwlsGeneratorsV1)
			{
				Cell owlCell = _field.GetCell(owlModel.Coords);
				owlCell.Generator = _instantiator.Instantiate<OwlGenerator>();
				owlCell.Generator.Initialize(owlModel);
			}
			foreach (BugGeneratorModel bugModel in _level.Generators.BugsGenerators)
			{
				Cell bugCell = _field.GetCell(bugModel.Coords);
				bugCell.Generator = _instantiator.Instantiate<BugGenerator>();
				bugCell.Generator.Initialize(bugModel);
			}
			foreach (CatsCellGeneratorModel catModel in _level.Generators.CatsGenerators)
			{
				Cell catCell = _field.GetCell(catModel.Coords);
				catCell.Generator = _instantiator.Instantiate<CatGenerator>();
				catCell.Generator.Initialize(catModel);
			}
			foreach (ParrotsGeneratorModel parrotModel in _level.Generators.ParrotGenerators)
			{
				Cell parrotCell = _field.GetCell(parrotModel.Coords);
				parrotCell.Generator = _instantiator.Instantiate<ParrotGenerator>();
				parrotCell.Generator.Initialize(parrotModel);
			}
			foreach (OwlsGeneratorsV2Model owlNewModel in _level.Generators.OwlGeneratorsV2)
			{
				Cell owlNewCell = _field.GetCell(owlNewModel.Coords);
				owlNewCell.Generator = _instantiator.Instantiate<OwlNewGenerator>();
				owlNewCell.Generator.Initialize(owlNewModel);
			}
			foreach (OwlsGeneratorsV3Model owlSplitModel in _level.Generators.OwlGeneratorsV3)
			{
				Cell owlSplitCell = _field.GetCell(owlSplitModel.Coords);
				owlSplitCell.Generator = _instantiator.Instantiate<OwlNewSplitGenerator>();
				owlSplitCell.Generator.Initialize(owlSplitModel);
			}
		}

		/// <summary>
		/// One owl generator base is added whatever the level contains.
		/// </summary>
		private void CreateGeneratorsBase()
		{
			OwlNewGeneratorBase owlNewGeneratorBase = _instantiator.Instantiate<OwlNewGeneratorBase>();
			_field.GeneratorBases.Add(owlNewGeneratorBase);
		}

		/// <summary>
		/// Walks a fixed 9x9 grid by row, then by column. A position past the level's row count, or
		/// past that row's cell count, becomes a through hole. Every other position gets one pooled
		/// object per item model, placed on the item, blocker, substrate or edge layer according to
		/// its ItemId.
		/// </summary>
		private void CreateItems()
		{
			for (int row = 0; row < 9; row++)
			{
				for (int column = 0; column < 9; column++)
				{
					if (row >= _level.Rows.Count || column >= _level.Rows[row].Cells.Count)
					{
						Coords holeCoords = new Coords(column, row);
						Hole hole = _itemsPool.GetItem(ItemId.ThroughHole, new ItemModel(ItemId.ThroughHole), holeCoords, ItemInitializationType.AtStart) as Hole;
						_field.AddAsItem(hole, holeCoords);
						// continue skips the zero-scale step below, so these filler holes keep
						// their pooled scale.
						continue;
					}
					foreach (ItemModel itemModel in _level.Rows[row].Cells[column].Items)
					{
						Coords coords = new Coords(column, row);
						switch (itemModel.ItemId)
						{
						case ItemId.Tile:
							Tile tile = _itemsPool.GetItem(ItemId.Tile, itemModel, coords, ItemInitializationType.AtStart) as Tile;
							_field.AddAsItem(tile, coords);
							break;
						case ItemId.Chain:
							Chain chain = _itemsPool.GetItem(ItemId.Chain, itemModel, coords, ItemInitializationType.AtStart) as Chain;
							_field.AddAsBlocker(chain, coords);
							break;
						case ItemId.Chest:
							Chest chest = _itemsPool.GetItem(ItemId.Chest, itemModel, coords, ItemInitializationType.AtStart) as Chest;
							_field.AddAsBlocker(chest, coords);
							break;
						case ItemId.ThroughHole:
							Hole throughHole = _itemsPool.GetItem(ItemId.ThroughHole, itemModel, coords, ItemInitializationType.AtStart) as Hole;
							_field.AddAsItem(throughHole, coords);
							break;
						case ItemId.DownItem:
							DownItem downItem = _itemsPool.GetItem(ItemId.DownItem, itemModel, coords, ItemInitializationType.AtStart) as DownItem;
							_field.AddAsItem(downItem, coords);
							break;
						case ItemId.CatBox:
							CatBox catBox = _itemsPool.GetItem(ItemId.CatBox, itemModel, coords, ItemInitializationType.AtStart) as CatBox;
							_field.AddAsItem(catBox, coords);
							break;
						case ItemId.Cat:
							Cat cat = _itemsPool.GetItem(ItemId.Cat, itemModel, coords, ItemInitializationType.AtStart) as Cat;
							_field.AddAsBlocker(cat, coords);
							break;
						case ItemId.Bug:
							Bug bug = _itemsPool.GetItem(ItemId.Bug, itemModel, coords, ItemInitializationType.AtStart) as Bug;
							_field.AddAsItem(bug, coords);
							break;
						// Plate and Tina models both come from the pool as a Plate substrate.
						case ItemId.Plate:
						case ItemId.Tina:
							Plate plate = _itemsPool.GetItem(ItemId.Plate, itemModel, coords, ItemInitializationType.AtStart) as Plate;
							_field.AddAsSubstrate(plate, coords);
							break;
						case ItemId.Owl:
							Owl owl = _itemsPool.GetItem(ItemId.Owl, itemModel, coords, ItemInitializationType.AtStart) as Owl;
							_field.AddAsItem(owl, coords);
							break;
						case ItemId.Treasure:
							Treasure treasure = _itemsPool.GetItem(ItemId.Treasure, itemModel, coords, ItemInitializationType.AtStart) as Treasure;
							_field.AddAsSubstrate(treasure, coords);
							break;
						case ItemId.SpinnerCell:
							SpinnerCell spinnerCell = _itemsPool.GetItem(ItemId.SpinnerCell, itemModel, coords, ItemInitializationType.AtStart) as SpinnerCell;
							_field.AddAsSubstrate(spinnerCell, coords);
							break;
						case ItemId.Wall:
							Wall wall = _itemsPool.GetItem(ItemId.Wall, itemModel, coords, ItemInitializationType.AtStart) as Wall;
							_field.AddAsBlocker(wall, coords);
							break;
						case ItemId.Skull:
							// Unlike the as casts, which give null on a type mismatch, this cast
							// throws InvalidCastException.
							Skull skull = (Skull)_itemsPool.GetItem(ItemId.Skull, itemModel, coords, ItemInitializationType.AtStart);
							_field.AddAsItem(skull, coords);
							break;
						case ItemId.Totem:
							Totem totem = _itemsPool.GetItem(ItemId.Totem, itemModel, coords, ItemInitializationType.AtStart) as Totem;
							_field.AddAsBlocker(totem, coords);
							break;
						// Empty means there is nothing to place for this model.
						case ItemId.Empty:
							break;
						case ItemId.Rune:
							Rune rune = _itemsPool.GetItem(ItemId.Rune, itemModel, coords, ItemInitializationType.AtStart) as Rune;
							_field.AddAsItem(rune, coords);
							break;
						case ItemId.Bomb:
							Bomb bomb = _itemsPool.GetItem(ItemId.Bomb, itemModel, coords, ItemInitializationType.AtStart) as Bomb;
							_field.AddAsItem(bomb, coords);
							break;
						case ItemId.Spirit:
							Spirit spirit = _itemsPool.GetItem(ItemId.Spirit, itemModel, coords, ItemInitializationType.AtStart) as Spirit;
							_field.AddAsItem(spirit, coords);
							break;
						case ItemId.Medallion:
							Medallion medallion = _itemsPool.GetItem(ItemId.Medallion, itemModel, coords, ItemInitializationType.AtStart) as Medallion;
							_field.AddAsItem(medallion, coords);
							break;
						// A Sand model is pooled as a Liana blocker, built from the Sand model.
						case ItemId.Sand:
							Liana sandLiana = _itemsPool.GetItem(ItemId.Liana, itemModel, coords, ItemInitializationType.AtStart) as Liana;
							_field.AddAsBlocker(sandLiana, coords);
							break;
						case ItemId.Clover:
							Clover clover = _itemsPool.GetItem(ItemId.Clover, itemModel, coords, ItemInitializationType.AtStart) as Clover;
							_field.AddAsItem(clover, coords);
							break;
						case ItemId.NotThroughHole:
							RoundedHole roundedHole = _itemsPool.GetItem(ItemId.NotThroughHole, itemModel, coords, ItemInitializationType.AtStart) as RoundedHole;
							_field.AddAsItem(roundedHole, coords);
							break;
						case ItemId.Parrot:
							Parrot parrot = _itemsPool.GetItem(ItemId.Parrot, itemModel, coords, ItemInitializationType.AtStart) as Parrot;
							_field.AddAsItem(parrot, coords);
							break;
						case ItemId.Sphere:
							Sphere sphere = _itemsPool.GetItem(ItemId.Sphere, itemModel, coords, ItemInitializationType.AtStart) as Sphere;
							_field.AddAsItem(sphere, coords);
							break;
						case ItemId.Dragon:
							Dragon dragon = _itemsPool.GetItem(ItemId.Dragon, itemModel, coords, ItemInitializationType.AtStart) as Dragon;
							_field.AddAsBlocker(dragon, coords);
							break;
						case ItemId.StoneEater:
							StoneEater stoneEater = _itemsPool.GetItem(ItemId.StoneEater, itemModel, coords, ItemInitializationType.AtStart) as StoneEater;
							_field.AddAsItem(stoneEater, coords);
							break;
						case ItemId.Portal:
						{
							// Only an In portal on the bottom edge or an Out portal on the top
							// edge is created, and other combinations are dropped. An edge slot
							// that already holds an edge is not replaced, so the first edge listed
							// for that slot wins.
							EdgeType portalEdge = itemModel["EdgeType"].ToEnum<EdgeType>();
							PortalType portalType = itemModel["PortalType"].ToEnum<PortalType>();
							if ((portalType == PortalType.In && portalEdge == EdgeType.Bottom) || (portalType == PortalType.Out && portalEdge == EdgeType.Top))
							{
								Cell portalCell = _field.GetCell(coords);
								if (!portalCell.Edges.ContainsKey(portalEdge) || portalCell.Edges[portalEdge] == null)
								{
									Portal portal = _itemsPool.GetItem(ItemId.Portal, itemModel, coords, ItemInitializationType.AtStart) as Portal;
									_field.AddAsEdge(portal, coords, portalEdge, true);
								}
							}
							break;
						}
						case ItemId.Beam:
						{
							// As with portals, an occupied edge slot keeps its edge and this beam
							// is skipped.
							EdgeType beamEdge = itemModel["EdgeType"].ToEnum<EdgeType>();
							Cell beamCell = _field.GetCell(coords);
							if (!beamCell.Edges.ContainsKey(beamEdge) || beamCell.Edges[beamEdge] == null)
							{
								Beam beam = _itemsPool.GetItem(ItemId.Beam, itemModel, coords, ItemInitializationType.AtStart) as Beam;
								_field.AddAsEdge(beam, coords, beamEdge, true);
							}
							break;
						}
						case ItemId.Liana:
							Liana liana = _itemsPool.GetItem(ItemId.Liana, itemModel, coords, ItemInitializationType.AtStart) as Liana;
							_field.AddAsBlocker(liana, coords);
							break;
						// Generator ids place no item here.
						case ItemId.ParrotGenerator:
						case ItemId.BugGenerator:
						case ItemId.OwlGenerator:
							break;
						// Unknown ids are only logged, so generation goes on.
						default:
							Debug.LogError("No implementation for " + itemModel.ItemId);
							break;
						}
					}
					// Every object placed in this cell starts at zero scale, so it stays invisible
					// until something scales it back up.
					Cell cell = _field.Cells[column, row];
					if (cell.Item != null)
					{
						cell.Item.transform.localScale = Vector3.zero;
					}
					foreach (KeyValuePair<ItemId, BaseItem> substrate in cell.Substrates)
					{
						substrate.Value.transform.localScale = Vector3.zero;
					}
					foreach (KeyValuePair<ItemId, BaseItem> blocker in cell.Blockers)
					{
						blocker.Value.transform.localScale = Vector3.zero;
					}
					foreach (KeyValuePair<EdgeType, BaseEdge> edge in cell.Edges)
					{
						edge.Value.transform.localScale = Vector3.zero;
					}
					// All bag objects are zeroed on each pass of the cell loop, not only the bag
					// for this column.
					foreach (GameObject bag in _view.BagsLine.Item)
					{
						bag.transform.localScale = Vector3.zero;
					}
				}
			}
		}

		/// <summary>
		/// Bags are shown only when some level task is a DownItem task; an empty task list also
		/// hides them. For each column with a bag, the code walks up from the bottom row while
		/// cells are holes and raises the bag 0.7 per hole, so it sits under the lowest non-hole
		/// cell. A column made only of holes hides its bag. Example: if the bottom two cells are
		/// holes, the bag rises 1.4. _level.Bags and BagsLine.Item need an entry for every field
		/// column.
		/// </summary>
		private void SetupBags()
		{
			if (_level.Tasks.LevelTasks.All((LevelTask task) => task.TaskId != TaskId.DownItem))
			{
				_view.BagsParent.SetActive(false);
				return;
			}
			_view.BagsParent.SetActive(true);
			for (int column = 0; column < _field.Cells.GetLength(0); column++)
			{
				if (!_level.Bags[column])
				{
					_view.BagsLine.Item[column].SetActive(false);
					continue;
				}
				_view.BagsLine.Item[column].SetActive(true);
				for (int row = _field.Cells.GetLength(1) - 1; row >= 0; row--)
				{
					if (!_field.Cells[column, row].IsAnyHole())
					{
						break;
					}
					if (row == 0)
					{
						_view.BagsLine.Item[column].SetActive(false);
					}
					else
					{
						_view.BagsLine.Item[column].transform.localPosition += new Vector3(0f, 0.7f, 0f);
					}
				}
			}
		}

		/// <summary>
		/// Draws r between 0 and _maxRange and returns the color whose slice holds it. Slices never
		/// overlap, so dictionary order does not matter. Example with Red [0, 2) and Green [2, 5):
		/// r = 2.0 gives Green because Red's upper bound is exclusive. A roll equal to _maxRange,
		/// or any roll when no chance is positive, matches nothing and returns Blue.
		/// </summary>
		public ItemColor GetRandomizedColor()
		{
			float value = Match3Random.Range(0f, _maxRange);
			foreach (KeyValuePair<ItemColor, ChanceData> chance in _chances)
			{
				if (chance.Value.MaxValue >= 0f && chance.Value.MinValue >= 0f && value >= chance.Value.MinValue && value < chance.Value.MaxValue)
				{
					return chance.Key;
				}
			}
			return ItemColor.Blue;
		}

		/// <summary>
		/// Rewrites the level model in place. Each Tile whose ItemColor is Random gets a rolled
		/// color and, if not already present, an IsRandomColor param set to "True", since ItemColor
		/// no longer shows that the tile was random. Only positions inside the level's rows are
		/// visited.
		/// </summary>
		private void InitializeRandomColors()
		{
			for (int row = 0; row < _level.Rows.Count; row++)
			{
				for (int column = 0; column < _level.Rows[row].Cells.Count; column++)
				{
					foreach (ItemModel itemModel in _level.Rows[row].Cells[column].Items)
					{
						if (itemModel.ItemId != ItemId.Tile)
						{
							continue;
						}
						if (itemModel["ItemColor"].ToEnum<ItemColor>() == ItemColor.Random)
						{
							if (!itemModel.ContainsParam("IsRandomColor"))
							{
								itemModel.Params.Add(new ItemModel.Param("IsRandomColor", true.ToString()));
							}
							itemModel["ItemColor"] = GetRandomizedColor().ToString();
						}
					}
				}
			}
		}

		/// <summary>
		/// Rerolls only tiles flagged as random at initialization; fixed-color tiles and all other
		/// items keep their state.
		/// </summary>
		private void RandomizeField()
		{
			foreach (Cell cell in _field.Cells)
			{
				if (cell.Item == null || cell.Item.ItemId != ItemId.Tile)
				{
					continue;
				}
				Tile tile = cell.Item as Tile;
				if (tile.WasRandomColorWhenInitialized)
				{
					tile.SetColor(GetRandomizedColor());
				}
			}
		}
	}
}
