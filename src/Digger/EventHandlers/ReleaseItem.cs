/*
 * Handles ObjectViewDestroyed by removing the view, by its type, from its cell view's object map
 * and then returning the view to the pool.
 */
using Digger.Events;

namespace Digger.EventHandlers
{
    public class ReleaseItem : IEventHandler<ObjectViewDestroyed>
    {
        private readonly GroundView _groundView;
        private readonly ObjectsPool _objectsPool;

        public ReleaseItem(GroundView groundView, ObjectsPool objectsPool)
        {
            _groundView = groundView;
            _objectsPool = objectsPool;
        }
        
        public void Handle(ObjectViewDestroyed eventMessage)
        {
            // Removal comes first, so the cell stops listing a view that the pool may hand out
            // again.
            _groundView.GetCell(eventMessage.Object.Coords).Objects.Remove(eventMessage.Object.ObjectType);
            _objectsPool.ReleaseInstance(eventMessage.Object);
        }
    }
}
