/*
 * Shows the stone eater through its controller when a FieldInitializedEvent arrives; nothing from
 * the event message is read.
 */
using Game_Legacy.Game.Events;

namespace Game_Legacy.Mechanics.EventHandlers.StoneEater
{
    public class ShowStoneEater : IEventHandler<FieldInitializedEvent>
    {
        private readonly StoneEaterController _stoneEaterController;
        
        public ShowStoneEater(
            StoneEaterController stoneEaterController)
        {
            _stoneEaterController = stoneEaterController;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            _stoneEaterController.Show();
        }
    }
}
