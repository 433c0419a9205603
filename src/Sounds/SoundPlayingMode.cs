/*
 * Stackable is 0 and the default, and NonStackable is 1.
 */
namespace Sounds
{
	public enum SoundPlayingMode
	{
			Stackable = 0,
			NonStackable
	}
}
