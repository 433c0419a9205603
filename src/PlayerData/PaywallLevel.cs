/*
 * Extends a level with a boolean win flag for a season's paywall; it is saved next to the
 * inherited fields.
 */
using JsonObject;

namespace PlayerData
{
	public class PaywallLevel : Level
	{
		public bool IsWin;

		/// <summary>
		/// This boolean is separate from the inherited Win counter, which is written under the
		/// lowercase "win" key.
		/// </summary>
		private const string WIN_KEY = "Win";
		
		public PaywallLevel () : base ()
		{

		}

		public override void ReadFromJson (JSON json)
		{
			base.ReadFromJson (json);
			IsWin = json.ToBoolean(WIN_KEY);
		}

		public override JSON ToJsonObject ()
		{
			var result = base.ToJsonObject ();
			result.fields.Add (WIN_KEY, IsWin);

			return result;
		}
	}
}
