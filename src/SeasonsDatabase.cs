using System;
using JsonObject;
using UnityEngine;

public class SeasonsDatabase : ScriptableObject
{
	private static SeasonsDatabase instance;
	
	public SeasonsDatabase.SeasonsData data;
	
	
	[Serializable]
	public class SeasonsData
	{
		public LevelLoading.SeasonWithPaywall[] Seasons;

		public LevelLoading.Season Metaworld;
		public LevelLoading.Season MetaworldV2;
	}

	/// <summary>
	/// Static access reads the instance set by Initialize; calling it before Initialize
	/// dereferences a null instance.
	/// </summary>
	public static SeasonsDatabase.SeasonsData Data
	{
		get { return SeasonsDatabase.instance.data; }
		private set { SeasonsDatabase.instance.data = value; }
	}
	
	/// <summary>
	/// Must run once before any read of Data, and the last caller becomes the shared instance.
	/// </summary>
	public void Initialize()
	{
		SeasonsDatabase.instance = this;
	}

	/// <summary>
	/// The game's own code, written from its callers (LevelLoadingController reads data.Seasons, Metaworld and
	/// MetaworldV2): the asset's seasons come from the level file Resources/Levels.json, read by the LevelLoading
	/// readers when the asset loads. The file holds "seasons" (each with "levels" and "paywall_level"), "metaworld"
	/// and "metaworld_v2" (each with "levels").
	/// </summary>
	private void OnEnable()
	{
		JSON json = new JSON(Resources.Load<TextAsset>("Levels").text);
		JSON[] seasons = json.ToArray<JSON>("seasons");
		data = new SeasonsData();
		data.Seasons = new LevelLoading.SeasonWithPaywall[seasons.Length];
		for (int i = 0; i < seasons.Length; i++)
		{
			data.Seasons[i] = new LevelLoading.SeasonWithPaywall();
			data.Seasons[i].ReadFromJson(seasons[i]);
		}
		data.Metaworld = new LevelLoading.Season();
		data.Metaworld.ReadFromJson(json.ToJSON("metaworld"));
		data.MetaworldV2 = new LevelLoading.Season();
		data.MetaworldV2.ReadFromJson(json.ToJSON("metaworld_v2"));
	}
}
