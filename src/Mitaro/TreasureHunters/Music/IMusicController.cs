/*
 * Sets music on or off or flips it, refreshes the clip, and mutes for a float duration.
 */
namespace Mitaro.TreasureHunters.Music {
	public interface IMusicController {
		void SwitchMusic(bool value);
		void SwitchMusic ();
		void UpdateAudioClip();
		void Mute(float duration);
	}
}
