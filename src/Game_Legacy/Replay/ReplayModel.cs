/*
 * Holds a publicly editable, ordered list of Action items.
 */
using System.Collections.Generic;

namespace Game_Legacy.Replay
{
    public class ReplayModel
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<Action> Actions = new List<Action>();

        public ReplayModel()
        {
        }
    }
}
