/*
 * Holds a replay as one list of actions.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.GameData;

namespace Mitaro.TreasureHunters.Game.Replay
{
    public class ReplayModel
    {
        /// <summary>
        /// Starts empty rather than null; insertion order is kept.
        /// </summary>
        public List<Action> Actions = new List<Action>();
    }
}
