/*
 * Callbacks and level data for the moves window: Defeat is called with EndMoves when the window is
 * closed, CreateSuperTiles receives the reward types of a purchased tier, and LevelModel selects
 * the header skin.
 */
namespace Windows.Match3Moves
{
    using System;
    using Match3.Models.Seasons.Levels;
    using Scenes.Match3.Tasks;
    
    public class Match3MovesWindowParams : IWindowParams
    {
        public readonly Action<LevelDefeatReason> Defeat;
        public readonly Action<Match3MovesWindowConstants.Reward.RewardType[]> CreateSuperTiles;
        public readonly LevelModel LevelModel;
        
        
        public Match3MovesWindowParams(Action<LevelDefeatReason> defeat, Action<Match3MovesWindowConstants.Reward.RewardType[]> createSuperTiles,
            LevelModel levelModel)
        {
            Defeat = defeat;
            CreateSuperTiles = createSuperTiles;
            LevelModel = levelModel;
        }
    }
}
