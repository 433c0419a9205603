/*
 * Free-moves record with its JSON form, stored under the CheckTime and AttemptsCount keys.
 */
using System;
using JsonObject;

namespace Game_Legacy.FreeMoves
{
	public class FreeMovesData
	{
		private const string CHECK_TIME_KEY = "CheckTime";

		private const string ATTEMPTS_COUNT_KEY = "AttemptsCount";

		public DateTime CheckTime;

		public int AttemptsCount;

		public FreeMovesData()
		{
			// A new record is dated now with zero attempts.
			CheckTime = DateTime.Now;
		}

		public FreeMovesData(JSON json)
		{
			// DateTime.Parse throws if the stored text is not a date it can read.
			CheckTime = DateTime.Parse(json.ToString(CHECK_TIME_KEY));
			AttemptsCount = json.ToInt(ATTEMPTS_COUNT_KEY);
		}

		public JSON ToJsonObject()
		{
			return new JSON
			{
				fields =
				{
					{ CHECK_TIME_KEY, CheckTime },
					{ ATTEMPTS_COUNT_KEY, AttemptsCount }
				}
			};
		}
	}
}
