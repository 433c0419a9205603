namespace UnusualOffers.Configs.Offers.AutomaticStart
{
	/// <summary>
	/// How an offer starts: at once, at a set time, a set interval after it last started, or not by itself (None).
	/// </summary>
	public enum AutoStartType
		{
			Now,
			SpecificDate,
			SpecificTimeAfterLastStart,
			None
		}
}
