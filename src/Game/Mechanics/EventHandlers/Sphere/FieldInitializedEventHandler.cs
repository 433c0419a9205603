/*
 * Handles field initialization by calling OpenMinIndexSpheres on the injected SpheresController,
 * once for each FieldInitializedEvent handled.
 */
using Game.Game.Events;

namespace Game.Mechanics.EventHandlers.Sphere
{
    public class FieldInitializedEventHandler : IEventHandler<FieldInitializedEvent>
    {
        private readonly SpheresController _spheresController;

        public FieldInitializedEventHandler(
            SpheresController spheresController)
        
        {
            _spheresController = spheresController;
        }
        
        public void Handle(FieldInitializedEvent eventMessage)
        {
            _spheresController.OpenMinIndexSpheres();
        }
    }
}
