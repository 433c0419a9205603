/*
 * Empty message used to toggle music on or off; SwitchMusicEventHandler handles it.
 */
namespace Music.Events
{
    public class SwitchMusicEvent
    {
    }
}
