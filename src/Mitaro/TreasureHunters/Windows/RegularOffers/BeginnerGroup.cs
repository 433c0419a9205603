/*
 * Offer group with no behaviour of its own beyond OneLotOfferGroup.
 */
namespace Mitaro.TreasureHunters.Windows.RegularOffers
{	
	public class BeginnerGroup : OneLotOfferGroup
	{
		public BeginnerGroup() { }
	}
}
