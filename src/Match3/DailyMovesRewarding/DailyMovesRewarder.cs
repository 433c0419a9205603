/*
 * A coroutine that, only for a level started with daily moves while the model still offers them,
 * uses up that offer, adds the DailyMoves reward count to the remaining moves, and then waits half
 * a second.
 */
using System.Collections;
using System.Linq;
using DailyRewards;
using Models.Roots.Players.Other;
using Models.Roots.Players.Scenes.Match3.Moves;
using Rewards;
using UnityEngine;

namespace Match3.DailyMovesRewarding
{
    /// <summary>
    /// The daily bonus's extra moves: a level started with them (Match3Params.AreDailyRewardsMoves)
    /// takes the moves once the scene has shown, and they are used up.
    /// </summary>
    public class DailyMovesRewarder
    {
        private const float REWARD_DELAY = 0.5f;

        private readonly Match3Params _match3Params;
        private readonly DailyRewardsModel _dailyRewardsModel;
        private readonly MovesModel _movesModel;

        public DailyMovesRewarder(Match3Params match3Params, DailyRewardsModel dailyRewardsModel, MovesModel movesModel)
        {
            _match3Params = match3Params;
            _dailyRewardsModel = dailyRewardsModel;
            _movesModel = movesModel;
        }

        public IEnumerator CoGiveReward()
        {
            if (!_match3Params.AreDailyRewardsMoves || !_dailyRewardsModel.IsAdditionalMovesAvailable)
                yield break;

            // The offer is cleared and the model marked dirty before the moves are added, so a
            // second run adds nothing.
            _dailyRewardsModel.IsAdditionalMovesAvailable = false;
            _dailyRewardsModel.SetDirty();

            // First throws if Rewards holds no countable DailyMoves reward.
            var moves = DailyRewardsConstants.Rewards.OfType<CountableReward>().First(r => r.RewardId == RewardId.DailyMoves);
            _movesModel.RemainingMoves += moves.Count;

            // The moves are already added; this wait only holds back whoever yields on this
            // coroutine.
            yield return new WaitForSeconds(REWARD_DELAY);
        }
    }
}
