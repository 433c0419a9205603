/*
 * Event carrying a view to take out of its cell and return to the pool.
 */
namespace Digger.Events
{
    public class ObjectViewDestroyed
    {
        public ObjectView Object;

        public ObjectViewDestroyed(ObjectView @object)
        {
            Object = @object;
        }
    }
}
