/*
 * Ordered list of replay actions, bound as one shared instance.
 */
using System;
using System.Collections.Generic;

namespace Game.Replay {
    public class ReplayModel {
        public List<Action> Actions = new List<Action>();
    }
}
