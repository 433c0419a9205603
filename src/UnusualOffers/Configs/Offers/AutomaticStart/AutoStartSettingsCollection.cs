/*
 * Serializable wrapper holding the list of auto-start entries for one offer.
 */
using System;
using System.Collections.Generic;

namespace UnusualOffers.Configs.Offers.AutomaticStart
{
	[Serializable]
	public class AutoStartSettingsCollection
	{
		public List<AutoStartSettings> Settings = new List<AutoStartSettings>();
	}
}
