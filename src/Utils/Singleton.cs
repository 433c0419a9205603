// The game's own singleton base for container-made classes (no file of the project held it), written from its
// caller ItemsPositions, whose static methods reach the live object through Instance.
namespace Utils
{
    /// <summary>
    /// The last object made of T is reachable as Instance.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>
    {
        protected static T Instance { get; private set; }

        protected Singleton()
        {
            Instance = (T) this;
        }
    }
}
