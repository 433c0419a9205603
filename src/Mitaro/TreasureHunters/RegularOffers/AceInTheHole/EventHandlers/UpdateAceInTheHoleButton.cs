/*
 * Refreshes the offer button whenever AceInTheHoleDataUpdated is published; the offer controller
 * and the purchase handler both publish it after changing offer data.
 */
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole.Events;

namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole.EventHandlers
{
	public class UpdateAceInTheHoleButton : IEventHandler<AceInTheHoleDataUpdated>
	{
		private readonly AceInTheHoleButton _button;

		public UpdateAceInTheHoleButton(AceInTheHoleButton button)
		{
			_button = button;
		}

		public void Handle(AceInTheHoleDataUpdated eventMessage)
		{
			_button.UpdateState();
		}
	}
}
