/*
 * ScriptableObject asset holding the collection of unusual offer definitions.
 */
using UnityEngine;
using Utils;
using UnusualOffers.Configs.Offers;

namespace UnusualOffers.Configs
{
	public class UnusualOffersConfig : ScriptableObject
	{
		public UnusualOffersCollection OffersCollection = new UnusualOffersCollection();
	}
}
