/*
 * An offer panel that uses OneLotOfferGroup unchanged; it only gives the panel its own type.
 */
namespace Windows.RegularOffers
{
	public class AdventureGroup : OneLotOfferGroup
	{
		
	}
}
