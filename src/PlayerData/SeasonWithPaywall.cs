/*
 * Adds one paywall level to a season and saves it as a nested object next to the levels array.
 * Each JSON method runs the base version first and then handles the paywall.
 */
using JsonObject;

namespace PlayerData
{
	public class SeasonWithPaywall : Season
	{
		public PaywallLevel PaywallLevel;

		private const string PAYWALL_LEVEL = "PaywallLevel";

		public SeasonWithPaywall (int levelsCount) : base(levelsCount)
		{
			PaywallLevel = new PaywallLevel();
		}

		public override void ReadFormJson (JSON inputJson)
		{
			base.ReadFormJson (inputJson);
			// The paywall is read from its own nested object, not from the levels array, so it
			// never counts toward the levels limit.
			PaywallLevel.ReadFromJson (inputJson.ToJSON(PAYWALL_LEVEL));
		}

		public override JSON ToJsonObject ()
		{
			var result = base.ToJsonObject ();
			result.fields.Add (PAYWALL_LEVEL, PaywallLevel.ToJsonObject ());

			return result;
		}
	}
}
