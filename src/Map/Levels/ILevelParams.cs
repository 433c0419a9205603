// The params a map level is set up with (no file of the project held it), written from its callers: Level.Setup
// takes them, ClassicLevelParams and PaywallLevelParams implement them.
namespace Map.Levels
{
    public interface ILevelParams
    {
    }
}
