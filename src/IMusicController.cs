/// <summary>
/// Music switch: one overload takes an on/off value and the other takes none.
/// </summary>
public interface IMusicController
{
	void SwitchMusic(bool value);

	void SwitchMusic();

	void UpdateAudioClip();
}
