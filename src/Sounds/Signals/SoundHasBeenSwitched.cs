/*
 * Zenject signal carrying the new sound on/off value, fired by SoundsPlayer.SwitchSound.
 */
using Zenject;

namespace Sounds.Signals
{
	public class SoundHasBeenSwitched : Signal<SoundHasBeenSwitched, bool>
	{
	}
}
