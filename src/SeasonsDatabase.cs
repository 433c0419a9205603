using System;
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
}
