/*
 * Down item kinds, with None as 0 and so the default.
 */
namespace Scenes.Match3.Items.Main.DownItems
{
	public enum DownItemId
	{
					None,
					Binoculars,
					Compass,
					Flask
	}
}
