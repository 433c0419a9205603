/*
 * Sphere states: closed, opened, activated; Closed is the zero default.
 */
namespace Game_Legacy
{
    public enum SphereState
    {
        Closed,
        Opened,
        Activated
    }
}
