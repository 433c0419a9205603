namespace UnusualOffers.Configs.Offers.AutomaticStart
{
	/// <summary>
	/// How an offer starts: at once, at a set time, or a set interval after it last started.
	/// </summary>
	public enum AutoStartType
		{
			Now,
			SpecificDate,
			SpecificTimeAfterLastStart
		}
}
