/*
 * Distinguishes ordinary item movement from movement through a portal.
 */
namespace Match3.ItemsMoving
{
    public enum MovingType
    {
        Classic,
        Portal
    }
}
