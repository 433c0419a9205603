/*
 * Replay action kinds, saved by implicit value: ItemClick 0, Bonus 1.
 */
using System;

namespace Game.Replay {
    [Serializable]
    public enum ActionType {
        ItemClick,
        Bonus
    }
}
