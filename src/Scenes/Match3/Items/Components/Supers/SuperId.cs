/*
 * Five super kinds numbered 0 to 4, with Simple as the default.
 */
namespace Scenes.Match3.Items.Components.Supers
{
	public enum SuperId
	{
					Simple,
					LongHorizontal,
					LongVertical,
					Cross,
					SuperLong
	}
}
