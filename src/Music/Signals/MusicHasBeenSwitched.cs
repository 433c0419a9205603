using Zenject;

namespace Music.Signals
{
    /// <summary>
    /// Carries the new music on/off state after a switch (as SoundHasBeenSwitched does for the sounds).
    /// </summary>
    public class MusicHasBeenSwitched : Signal<MusicHasBeenSwitched, bool>
    {
    }
}
