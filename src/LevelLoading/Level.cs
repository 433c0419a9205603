/*
 * Fills a level description in place from a parsed JSON object. The constructor pre-allocates a
 * 9-slot target-output array, a 9-row item grid and empty sub-objects. ReadFromJson then reads the
 * counts and thresholds, the factor, the targets, the generators (sorted by their type string into
 * per-kind lists), the drops, the optional spinners, the item grid and an optional balance. Drops
 * hands each reward kind to its own reader, and FactorsDrop adds named float factors on top of the
 * base drop data. While the grid is read, an item callback may set targets.IsUnknownMode; this
 * runs after targets.ReadFromJson, so the callback's value stands.
 */
using System;
using System.Collections.Generic;

using JsonObject;
using ApplicationController;


namespace LevelLoading
{
	
	[Serializable]
	public class Level
	{
		private const string LEVEL_KEY = "level";
		private const string MOVES_KEY = "moves";
		private const string ROWS_KEY = "rows";
		private const string COLS_KEY = "cols";
		
		private const string BRONZE_KEY = "bronze";
		private const string SILVER_KEY = "silver";
		private const string GOLD_KEY = "gold";
		
		private const string TARGETOUTPUTS_KEY = "targetOutputs";
		private const string FACTOR_KEY = "factor";
		private const string TARGETS_KEY = "targets";
		private const string GENERATORS_KEY = "generators";
		private const string DROPS_KEY = "drops";
		private const string SPINNERS_KEY = "spinners";
		private const string ITEMS_KEY = "items";
		private const string TUTORIAL_KEY = "tutorial";
		private const string GENERATORS_BASE_KEY = "generators_base";

        private const string BALANCE_KEY = "balance";

		public int moves;
		public int rows;
		public int cols;
		
		public int bronze;
		public int silver;
		public int gold;

        public int balance;

		public bool[] targetOutputs;
		public Factor factor;
		/// <summary>
		/// Each generator and spinner list starts empty and is only appended to, so entries from
		/// repeated ReadFromJson calls build up.
		/// </summary>
		public List<Game.BombGeneratorData> BombGenerators = new List<Game.BombGeneratorData>();
		public Targets targets;
		public List<Game.OwlGeneratorData> OwlGenerators = new List<Game.OwlGeneratorData>();
		public List<Game.BugGeneratorData> BugGenerators = new List<Game.BugGeneratorData>();
		public List<Game.CatsGeneratorData> CatGenerators = new List<Game.CatsGeneratorData>();
		public List<Game.ParrotGeneratorData> ParrotGenerators = new List<Game.ParrotGeneratorData>();
		public List<Game.OwlNewGeneratorData> OwlNewGenerators = new List<Game.OwlNewGeneratorData>();
		public List<Game.OwlNewSplitGeneratorData> OwlNewSplitGenerators = new List<Game.OwlNewSplitGeneratorData>();
		public List<Game.TreasureGeneratorData> TreasureGenerators = new List<Game.TreasureGeneratorData>();
		public Drops drops;
		public List<Game.SpinnerGroupData> Spinners = new List<Game.SpinnerGroupData>();
		public LevelItemRow[] items;
		public Game.OwlNewGeneratorBaseData OwlNewGeneratorBase = new Game.OwlNewGeneratorBaseData();

		static Dictionary<string,int> ase;

		/// <summary>
		/// Each of the 9 rows gets a 9-slot array, but the cells stay null until ReadLevelItems
		/// builds the ones listed in the JSON.
		/// </summary>
		public Level()
		{
			targetOutputs = new bool[9];
			factor = new Factor();
			targets = new Targets();
			drops = new Drops();
			items = new LevelItemRow[9];
			for (int i = 0; i < items.Length; i++) {
				items [i] = new LevelItemRow ();
				items [i].Items = new LevelItem[9];
			}
		}

		public void ReadFromJson(JSON jsonObject)
		{
			moves = jsonObject.ToInt(MOVES_KEY);
			rows = jsonObject.ToInt(ROWS_KEY);
			cols = jsonObject.ToInt(COLS_KEY);
			
			bronze = jsonObject.ToInt(BRONZE_KEY);
			silver = jsonObject.ToInt(SILVER_KEY);
			gold = jsonObject.ToInt(GOLD_KEY);
			
			// This local hides the field and copies into the fixed 9-slot field array; a shorter
			// array, say 4 values, leaves slots 4 to 8 false.
			bool[] targetOutputs = jsonObject.ToArray<bool>(TARGETOUTPUTS_KEY);
			if (targetOutputs != null) {
				Array.Copy(targetOutputs , this.targetOutputs, targetOutputs.Length);
			}

			factor.ReadFromJson(jsonObject.ToJSON(FACTOR_KEY));
			targets.ReadFromJson(jsonObject.ToJSON(TARGETS_KEY));

			ReadGenerators(jsonObject);

			drops.ReadFromJson(jsonObject.ToJSON(DROPS_KEY));

			// Spinners are optional and read only when the key is present.
			if (jsonObject.fields.ContainsKey(SPINNERS_KEY))
			{
				var jsonSpinners = jsonObject.ToArray<JSON>(SPINNERS_KEY);
				foreach (var spinners in jsonSpinners)
				{
					Spinners.Add(new Game.SpinnerGroupData(spinners));
				}
			}

			ReadLevelItems(jsonObject);

            // Balance is optional: if ToInt throws for any reason, the exception is discarded and
            // balance keeps its previous value, 0 on a new Level.
            try
            {
                balance = jsonObject.ToInt(BALANCE_KEY);
            }
            catch (Exception)
            {
            }
		}

		/// <summary>
		/// The generators_base.bird_new entry is checked before the loop because it decides the
		/// list for every "bird_new" generator. With it, they go to OwlNewGenerators; without it,
		/// they go to OwlNewSplitGenerators.
		/// </summary>
		void ReadGenerators(JSON jsonObject)
		{
			bool hasNewOwlCoords = false;
			JSON baseJson = jsonObject.ToJSON(GENERATORS_BASE_KEY);
			if (baseJson != null && baseJson.fields.ContainsKey("bird_new"))
			{
				hasNewOwlCoords = true;
				OwlNewGeneratorBase = new Game.OwlNewGeneratorBaseData(baseJson.ToJSON("bird_new"));
			}

			var generators = jsonObject.ToArray<JSON>(GENERATORS_KEY);
			for (int i = 0; i < generators.Length; i++) {
				var genereatorType = generators [i].ToString ("type");
				switch (genereatorType) {
				case "bird":
					OwlGenerators.Add (new Game.OwlGeneratorData (generators [i]));
					break;
				case "elf":
					BugGenerators.Add (new Game.BugGeneratorData (generators [i]));
					break;
				// Both "yeti" and "gremlin" produce CatsGeneratorData in the same list.
				case "yeti":
				case "gremlin":
					CatGenerators.Add (new Game.CatsGeneratorData (generators [i]));
					break;
				case "petard":
					BombGenerators.Add (new Game.BombGeneratorData (generators [i]));
					break;
				case "elf_girl":
					ParrotGenerators.Add (new Game.ParrotGeneratorData (generators [i]));
					break;
				case "bird_new":
					if (hasNewOwlCoords)
					{
						OwlNewGenerators.Add (new Game.OwlNewGeneratorData (generators [i]));
					}
					else
						{
							OwlNewSplitGenerators.Add (new Game.OwlNewSplitGeneratorData (generators [i]));
						}
					break;
				case "treasure":
					TreasureGenerators.Add(new Game.TreasureGeneratorData (generators [i]));
					break;
				// An unknown type is logged and skipped, and the remaining generators are still
				// read.
				default:
					Log.Info ("[Parse level Error]: Unexpected type: " + genereatorType, LogContext.Default);
					break;
				}
			}
		}

		/// <summary>
		/// The "items" field holds a list of rows, each a list of cells. Row i and column j map
		/// straight to items[i][j].
		/// </summary>
		void ReadLevelItems(JSON jsonObject)
		{
			var list = (jsonObject.fields[ITEMS_KEY] as List<object>);
			for (int i = 0; i < list.Count; i++) {
				var row = list [i] as List<object>;
				for (int j = 0; j < row.Count; j++) {
					items[i][j] = new LevelItem();
					// A bool cell, whatever its value, marks a rounded hole. A JSON cell is a full
					// item. A null or other-typed cell still gets a fresh LevelItem with its
					// default flags.
					if (row[j] != null && row [j].GetType () == typeof(bool)) {
						items [i] [j].IsHole = false;
						items [i] [j].IsRoundedHole = true;
					} else {
						var json = (row [j] as JSON);
						if (json != null) {
							items [i] [j].IsHole = false;
							// The LevelItem decides when to call this callback, which switches the
							// whole level's targets into unknown mode.
							items [i] [j].ReadFromJson (json, () => targets.IsUnknownMode = true);
						}
					}

				}
			}
		}
	}

	/// <summary>
	/// Every sub-drop is built in the constructor, so ReadFromJson only fills existing objects.
	/// Each one is read from its own key of the drops object.
	/// </summary>
	[Serializable]
	public class Drops
	{
		const string BAG_KEY = "bag";
		const string GEMS_KEY = "diamond"; //rune
		const string PETARD_KEY = "petard"; //bomb
		const string SPIRIT_KEY = "spirit";
		const string COOKIE_KEY = "cookie"; //medallion
		
		public FactorsDrop bag;
		public BaseDrop rune;
		public BombDrop bomb;
		public SpiritDrop spirit;
		public MedallionDrop medallion;

		public Drops()
		{
			bag = new FactorsDrop();
			rune = new BaseDrop();
			bomb = new BombDrop();
			spirit = new SpiritDrop();
			medallion = new MedallionDrop();
		}
		
		public void ReadFromJson(JSON jsonObject)
		{
			bag.ReadFromJson(jsonObject.ToJSON(BAG_KEY));
			rune.ReadFromJson(jsonObject.ToJSON(GEMS_KEY));
			bomb.ReadFromJson (jsonObject.ToJSON (PETARD_KEY));
			spirit.ReadFromJson (jsonObject.ToJSON (SPIRIT_KEY));
			medallion.ReadFromJson (jsonObject.ToJSON (COOKIE_KEY));
		}
	}
	
	[Serializable]
	public class FactorsDrop : BaseDrop
	{
		const string FACTORS_KEY = "factors";
		
		[Serializable]
		public class FactorData
		{
			public string Key;
			public float Value;
			
			public FactorData (string key, float value)
			{
				this.Key = key;
				this.Value = value;
			}
		}
		
		public List<FactorData> factors;
		
		public FactorsDrop() : base()
		{
			factors = new List<FactorData>();
		}
		
		/// <summary>
		/// The base drop data is read first. Then each field of the "factors" object is added as a
		/// key/value pair if its string form parses as a float with the current culture. Values
		/// that don't parse are dropped silently, so {"a": 1.5, "b": "x"} yields only ("a", 1.5).
		/// </summary>
		public override void ReadFromJson(JSON jsonObject)
		{
			base.ReadFromJson (jsonObject);
			var jsonFactors = jsonObject.ToJSON(FACTORS_KEY);
			foreach (var jsonFactor in jsonFactors.fields)
			{
				var factor = 0f;
				if (float.TryParse(jsonFactor.Value.ToString(), out factor))
				{
					factors.Add(new FactorData(jsonFactor.Key, factor));
				}
			}
		}
	}
}
