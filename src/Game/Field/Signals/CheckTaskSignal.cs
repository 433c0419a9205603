using Zenject.Commands;

namespace Game.Field.Signals
{
    /// <summary>
    /// Carries a BaseItem and a bool to whoever handles the task check.
    /// </summary>
    public class CheckTaskSignal : Signal<BaseItem, bool>
    {
        public class Trigger : TriggerBase
        {
            /// <summary>
            /// The game's own code, written from its callers: a tile or spirit that is destroyed reports itself with
            /// the bool (checkScore) set, so it scores as ScoreController rates it.
            /// </summary>
            public void Fire(BaseItem item)
            {
                Fire(item, true);
            }
        }
    }
}
