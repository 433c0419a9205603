/*
 * Whether an item is created at level start or at runtime; IItemsPool.GetItem takes one.
 */
namespace Game_Legacy
{
    public enum ItemInitializationType
    {
        AtStart,
        AtRuntime
    }
}
