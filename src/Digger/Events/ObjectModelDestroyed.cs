/*
 * Event carrying a model to remove from its cell.
 */
namespace Digger.Events
{
    public class ObjectModelDestroyed
    {
        public ObjectModel Object;

        public ObjectModelDestroyed(ObjectModel @object)
        {
            Object = @object;
        }
    }
}
