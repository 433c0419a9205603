/*
 * Shows the stone eater through its controller whenever a field initialized event is handled; it
 * keeps no state beyond the injected controller.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.StoneEater
{
    using Game.Events;

    public class ShowStoneEater : IEventHandler<FieldInitializedEvent>
    {
        private readonly StoneEaterController _stoneEaterController;

        public ShowStoneEater(StoneEaterController stoneEaterController)
        {
            _stoneEaterController = stoneEaterController;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            _stoneEaterController.Show();
        }
    }
}
