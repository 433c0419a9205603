/*
 * Declares five metaworld signals with no members of their own. Each has a nested Trigger type
 * that MetaworldInstaller binds, so the signal can be fired through an injected trigger.
 */
using Zenject.Commands;

namespace Metaworld.Signals
{
    public class SkipLevelTicketsAdded : Signal
    {
        public class Trigger : TriggerBase { }
    }

    public class RecalculateTimerSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }

    public class MetaworldCompletedSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }

    public class MetaworldExpiredSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }

    public class FreeBoosterAddedSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
