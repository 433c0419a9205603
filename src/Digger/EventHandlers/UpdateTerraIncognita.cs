/*
 * Event handler that asks the terra incognita to refresh cell visibility, passing true, whenever
 * the destroyed object model is a block; it ignores every other object type.
 */
using Digger.Events;

namespace Digger.EventHandlers
{
    public class UpdateTerraIncognita : IEventHandler<ObjectModelDestroyed>
    {
        private readonly TerraIncognita _terraIncognita;

        public UpdateTerraIncognita(TerraIncognita terraIncognita)
        {
            _terraIncognita = terraIncognita;
        }

        public void Handle(ObjectModelDestroyed eventMessage)
        {
            if(eventMessage.Object.ObjectType == ObjectType.Block)
            {
                _terraIncognita.UpdateCellsVisibility(true);
            }
        }
    }
}
