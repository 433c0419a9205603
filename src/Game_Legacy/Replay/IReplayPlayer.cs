/*
 * Plays a replay through one parameterless Play call.
 */
namespace Game_Legacy.Replay
{
    public interface IReplayPlayer
    {
        void Play();
    }
}
