/*
 * Serializable auto-start entry: a type, a date string and an integer time value.
 */
using System;

namespace UnusualOffers.Configs.Offers.AutomaticStart
{
	[Serializable]
	public class AutoStartSettings
	{
		public AutoStartType Type;
		public string Date;
		public int TimeAfterLastStart;
	}
}
