/*
 * Scene parameters for the metaworld map: the entry mode that the arrow controller reads and
 * resets, plus optional last-played level data, which is null unless given.
 */
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Metaworld
{
	public class MetaworldMapParams : BaseSceneParams
	{
		public MetaworldEntryMode Mode;
		public LastPlayedLevelData LastPlayedLevel;

		public MetaworldMapParams(MetaworldEntryMode mode, LastPlayedLevelData lastPlayedLevel = null)
		{
			Mode = mode;
			LastPlayedLevel = lastPlayedLevel;
		}
		
		public class LastPlayedLevelData
		{
			public int Level;

			public LastPlayedLevelData(int level)
			{
				Level = level;
			}
		}
	}
}
