/*
 * On a FieldInitializedEvent, tells the spheres controller to open the spheres with the minimum
 * index; the event's contents are not used.
 */
using Game_Legacy.Game.Events;

namespace Game_Legacy.Mechanics.EventHandlers.Sphere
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
