/*
 * Info window kinds; Mixer is the only member, with value zero.
 */
namespace Windows
{
	public enum InfoWindowType
	{
		Mixer
	}
}
