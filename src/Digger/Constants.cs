/*
 * Fixed sizes for the ground grid and the booster effects, plus a reward table that is chosen by
 * score.
 */
using System.Collections.Generic;
using System.Linq;

namespace Digger
{
	public static class Constants
	{
		public const int GROUND_WIDTH = 7;
		public const int GROUND_HEIGHT = 101;
		public const int CELL_SIZE = 90;
		public const int PERFORATOR_COLUMN_LENGTH = 3;
		public const int PERFORATOR_DAMAGE_POWER = 3;
		public const int PEPPER_SIDE_LENGTH = 3;
		public const int PEPPER_DAMAGE_POWER = 3;
		public const int START_MOVES = 40;
		public const int FIRST_AID_KIT_MOVES = 5;

		/// <summary>
		/// Picks the entry with the largest Score not above the given score. For example, with
		/// thresholds 0, 100 and 200, a score of 150 picks the 100 entry. If no entry qualifies,
		/// Max throws on the empty sequence.
		/// </summary>
		public static DiggerRewardInfo GetRewardInfoForScore(int score)
		{
			var item = REWARDS.Where(r => r.Score <= score);
			var maxScore = item.Max(r => r.Score);
			var info = REWARDS.First(r => r.Score == maxScore);
			return info;
        }

		/// <summary>
		/// GetRewardInfoForScore searches this list, so it needs an entry whose Score is at or
		/// below any score passed in.
		/// </summary>
		public static List<DiggerRewardInfo> REWARDS = new List<DiggerRewardInfo>()
		{
			new DiggerRewardInfo(0, 0,     7500,  0),
			new DiggerRewardInfo(1, 100,   9000,  15),
			new DiggerRewardInfo(2, 200,   10000,  25),
			new DiggerRewardInfo(3, 250,   11000,  30),
			new DiggerRewardInfo(4, 300,   12000,  35),
			new DiggerRewardInfo(5, 350,   13000,  40),
			new DiggerRewardInfo(6, 400,   15000,  50),
			new DiggerRewardInfo(7, 450,  17000,  55),
			new DiggerRewardInfo(8, 500, 20000,  60)
		};
    }
}
