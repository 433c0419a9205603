/*
 * Serializable wrapper holding the list of show-period entries for one offer.
 */
using System;
using System.Collections.Generic;

namespace UnusualOffers.Configs.Offers.ShowPeriod
{
	[Serializable]
	public class ShowingPeriodSettingsCollection
	{
		public List<ShowingPeriodSettings> Settings = new List<ShowingPeriodSettings>();
	}
}
