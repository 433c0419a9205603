/*
 * Refreshes the injected AceInTheHoleButton whenever AceInTheHoleDataUpdated is published, such as
 * after a start or a purchase.
 */
using Map;
using RegularOffers.AceInTheHole.Events;

namespace RegularOffers.AceInTheHole.EventHandlers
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
