/*
 * Gives read-only access to a LevelWorld value; each implementer decides where it comes from.
 */
using Match3.Level.LevelWorlds;
using Match3.Worlds;

namespace Match3.Worlds.LevelInfo
{
	public interface ILevelInfo
	{
		LevelWorld LevelWorld { get; }
	}
}
