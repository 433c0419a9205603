/*
 * Signal carrying the previous and new score, fired by ScoreController through Trigger.
 */
using Zenject.Commands;

namespace Game.Score.Signals {
    public class ScoreChangedSignal : Signal<int, int> {
        public class Trigger : TriggerBase {}
    }
}
