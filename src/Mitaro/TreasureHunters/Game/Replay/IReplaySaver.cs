/*
 * Collects replay actions and returns them serialised as a string.
 */
namespace Game.Replay
{
    public interface IReplaySaver
    {
        void AddAction<T>(T actionData) where T : Action;

        string GetSerializedActions();
    }
}
