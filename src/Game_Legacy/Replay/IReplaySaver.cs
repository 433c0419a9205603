/*
 * Collects replay actions of any Action subtype and returns them serialized as a string.
 */
namespace Game_Legacy.Replay
{
    public interface IReplaySaver
    {
        void AddAction<T>(T actionData) where T : Action;
        string GetSerializedActions();
    }
}
