/*
 * Parameters for loading the metaworld map scene. LastPlayedLevel is optional and defaults to
 * null.
 */
using Scenes;

namespace Metaworld
{
	public class MetaworldMapParams : BaseSceneParams
	{
		/// <summary>
		/// Public and mutable because MetaworldArrowController resets it to None after queuing an
		/// arrow move.
		/// </summary>
		public MetaworldEntryMode Mode;
		public LastPlayedLevelData LastPlayedLevel;

		public class LastPlayedLevelData
		{
			public int Level;

			public LastPlayedLevelData(int level)
			{
				Level = level;
			}
		}

		public MetaworldMapParams(MetaworldEntryMode mode, LastPlayedLevelData lastPlayedLevel = null)
		{
			Mode = mode;
			LastPlayedLevel = lastPlayedLevel;
		}
	}
}
