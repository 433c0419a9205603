/*
 * Event carrying the zero-based index of a clicked metaworld level.
 */
namespace Metaworld.Events
{
	public class LevelClicked
	{
		public int Level { get; private set; }

		public LevelClicked(int level)
		{
			Level = level;
		}
	}
}
