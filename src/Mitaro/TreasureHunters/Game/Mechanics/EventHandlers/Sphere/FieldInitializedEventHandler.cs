/*
 * On the field initialized event, tells the spheres controller to open the spheres with the
 * minimum index. The event payload is ignored, and the controller comes in through the
 * constructor.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.Sphere
{
    using Game.Events;

    public class FieldInitializedEventHandler : IEventHandler<FieldInitializedEvent>
    {
        private readonly SpheresController _spheresController;

        public FieldInitializedEventHandler(SpheresController spheresController)
        {
            _spheresController = spheresController;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            _spheresController.OpenMinIndexSpheres();
        }
    }
}
