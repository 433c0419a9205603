/*
 * Plays a recorded replay through one parameterless Play.
 */
namespace Game.Replay
{
    public interface IReplayPlayer
    {
        void Play();
    }
}
