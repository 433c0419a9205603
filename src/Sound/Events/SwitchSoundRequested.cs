/*
 * An empty message that requests a sound toggle; SwitchSound handles it.
 */
namespace Sound.Events
{
    public class SwitchSoundRequested
    {
    }
}
