/*
 * Lists info window variants; Mixer is the only one.
 */
namespace Windows.Info
{
	public enum InfoWindowType
	{
		Mixer
	}
}
