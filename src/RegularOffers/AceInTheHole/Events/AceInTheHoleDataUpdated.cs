namespace RegularOffers.AceInTheHole.Events
{
	// событие запуска оффера, либо неважно что ещё
	public class AceInTheHoleDataUpdated { }
}
