/*
 * Handles ObjectModelDestroyed by removing the destroyed model, by its type and current
 * coordinates, from the matching ground cell model.
 */
using Digger.Events;

namespace Digger.EventHandlers
{
    public class RemoveObjectFromCell : IEventHandler<ObjectModelDestroyed>
    {
        private readonly GroundModel _groundModel;
        
        public RemoveObjectFromCell(GroundModel groundModel)
        {
            _groundModel = groundModel;
        }
        
        public void Handle(ObjectModelDestroyed eventMessage)
        {
            _groundModel.GetCell(eventMessage.Object.Coords).RemoveObject(eventMessage.Object.ObjectType);
        }
    }
}
