/*
 * Forwards each field change event to the mechanics controller, which resets the mechanics that
 * depend on field changes. The event's contents are not read; only its arrival matters.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers
{
    using Field.Events;

    public class FieldHasBeenChangedHandler : IEventHandler<FieldHasBeenChanged>
    {
        private readonly IMechanicsController _mechanicsController;

        public FieldHasBeenChangedHandler(IMechanicsController mechanicsController)
        {
            _mechanicsController = mechanicsController;
        }

        /// <summary>
        ///  Вызывается когда меняется расположение элементов на игровом поле
        /// </summary>
        public void Handle(FieldHasBeenChanged eventMessage)
        {
            _mechanicsController.ResetMechanicsDependingOnFieldChanges();
        }
    }
}
