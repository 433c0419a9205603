/*
 * Holds one level's saved progress and converts it to and from a JSON object. ToJsonObject and
 * ReadFromJson use the same key constants, so a level written by one reads back through the other.
 * Subclasses extend both methods by calling the base version and then adding or reading their own
 * keys. The stored key names are the save format, so renaming a constant changes which saved value
 * a field maps to.
 */
using JsonObject;

namespace PlayerData
{
	public class Level
	{
		private const string MOVES_KEY = "moves";
		private const string SCORE_KEY = "score";
		private const string STARS_KEY = "stars";
		private const string TIME_KEY = "time";
		private const string WIN_KEY = "win";
		/// <summary>
		/// The stored key for LevelTryCount does not follow the field name. Existing saves use this
		/// string, so it must stay as it is.
		/// </summary>
		private const string LEVEL_TRY_COUNT_KEY = "normal_att";
		private const string REVISION_KEY = "revision";
		private const string REVISION_TRY_COUNT_KEY = "revision_try_count";
		private const string BUNDLE_KEY = "bundle";
		private const string BUNDLE_TRY_COUNT = "bundle_try_count";
		private const string BALANCE_KEY = "balance";
		private const string BALANCE_TRY_COUNT = "balance_try_count";

		public int Score;
		public int Stars;
		public int Win;
		/// <summary>
		/// New levels start at revision 1, not 0. UserDataHolder.UpdateTryCounters compares this
		/// value with the running revision to decide whether to restart the per-revision counters.
		/// </summary>
		public int Revision = 1;
		public int LevelTryCount;
		public int RevisionTryCount;
		public string Bundle = "normal";
		public int BundleTryCount;
		public int Balance;
		public int BalanceTryCount;
		
		public Level()
		{
			
		}
		
		public virtual JSON ToJsonObject()
		{
			var result = new JSON()
			{
				fields =
				{
					{SCORE_KEY, Score},
					{STARS_KEY, Stars},
					{WIN_KEY, Win},
					{REVISION_KEY, Revision},
					{REVISION_TRY_COUNT_KEY, RevisionTryCount},
					{LEVEL_TRY_COUNT_KEY, LevelTryCount},
					{BUNDLE_KEY, Bundle},
					{BUNDLE_TRY_COUNT, BundleTryCount},
					{BALANCE_KEY, Balance},
					{BALANCE_TRY_COUNT, BalanceTryCount},
				}
			};
			
			return result;
		}
		
		public virtual void ReadFromJson(JSON jsonObject)
		{
			Score = jsonObject.ToInt(SCORE_KEY);
			Stars = jsonObject.ToInt(STARS_KEY);
			Win = jsonObject.ToInt(WIN_KEY);
			LevelTryCount = jsonObject.ToInt(LEVEL_TRY_COUNT_KEY);
			Revision = jsonObject.ToInt(REVISION_KEY);
			RevisionTryCount = jsonObject.ToInt(REVISION_TRY_COUNT_KEY);
			Bundle = jsonObject.ToString(BUNDLE_KEY);
			BundleTryCount = jsonObject.ToInt(BUNDLE_TRY_COUNT);
			Balance = jsonObject.ToInt(BALANCE_KEY);
			BalanceTryCount = jsonObject.ToInt(BALANCE_TRY_COUNT);
		}

		/// <summary>
		/// Only Score, Stars and Win count here. A level that has been tried but never won, with
		/// only the try counters set, still reports empty and is left out of the server message
		/// built by UserDataHolder.PrepareMessage.
		/// </summary>
		public bool IsEmpty()
		{
			if (Score == 0 && Stars == 0 && Win == 0)
			{
				return true;
			}
			return false;
		}
	}
}
