/*
 * Passes the item from a TargetableItemClick event straight to the field controller's
 * TargetableItemClick, which decides what the click does; unlike SelectBonusWhenBonusClicked, no
 * input check is made here.
 */
using JetBrains.Annotations;

namespace EventHandlers.GameEventHandlers
{
    public class SelectTargetableItemWhenClicked : IEventHandler<Events.GameEvents.TargetableItemClick>
    {
        private readonly Game.FieldController _fieldController;


        public SelectTargetableItemWhenClicked(Game.FieldController fieldController)
        {
            _fieldController = fieldController;
        }

        public void Handle(Events.GameEvents.TargetableItemClick eventMessage)
        {
            _fieldController.TargetableItemClick(eventMessage.Item);
        }
    }
}
