/*
 * Sphere states Closed = 0, Opened = 1, Activated = 2; Closed is the default value.
 */
namespace Game
{
    public enum SphereState
    {
        Closed,
        Opened,
        Activated,
    }
}
