/*
 * Offer group that uses OneLotOfferGroup's single-lot behaviour unchanged.
 */
using Map_Legacy;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.RegularOffers
{
	public class AdventureGroup : OneLotOfferGroup
	{
	}
}
