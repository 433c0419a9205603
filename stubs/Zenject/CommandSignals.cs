// Stands in for Zenject's old signals (namespace Zenject.Commands).
// A signal is `class X : Signal` or `Signal<P1..P3>` with `event Action<..> Event`; its nested `class Trigger : TriggerBase`
// fires it. Container.BindSignal<X>() makes X one object per container and BindTrigger<X.Trigger>() makes the trigger;
// the trigger finds its signal in the container that made it (X is the class the Trigger is declared in).
// Trailing trigger arguments may be left out (callers fire Signal<BaseItem, bool, float> with two): they get default values.
using System;

namespace Zenject.Commands
{
    /// <summary>
    /// What the triggers share: the signal of the enclosing class, resolved on first use.
    /// </summary>
    public abstract class TriggerBaseCore
    {
        [Inject]
        private DiContainer _container = null;
        private object _signal;

        protected TSignal GetSignal<TSignal>()
        {
            if (_signal == null)
            {
                _signal = _container.Resolve(GetType().DeclaringType);
            }
            return (TSignal) _signal;
        }
    }

    public abstract class Signal
    {
        public event Action Event;

        internal void Fire()
        {
            if (Event != null)
            {
                Event();
            }
        }

        public abstract class TriggerBase : TriggerBaseCore
        {
            public void Fire()
            {
                GetSignal<Signal>().Fire();
            }
        }
    }

    public abstract class Signal<TParam1>
    {
        public event Action<TParam1> Event;

        internal void Fire(TParam1 p1)
        {
            if (Event != null)
            {
                Event(p1);
            }
        }

        public abstract class TriggerBase : TriggerBaseCore
        {
            public void Fire(TParam1 p1)
            {
                GetSignal<Signal<TParam1>>().Fire(p1);
            }
        }
    }

    public abstract class Signal<TParam1, TParam2>
    {
        public event Action<TParam1, TParam2> Event;

        internal void Fire(TParam1 p1, TParam2 p2)
        {
            if (Event != null)
            {
                Event(p1, p2);
            }
        }

        public abstract class TriggerBase : TriggerBaseCore
        {
            public void Fire(TParam1 p1, TParam2 p2 = default(TParam2))
            {
                GetSignal<Signal<TParam1, TParam2>>().Fire(p1, p2);
            }
        }
    }

    public abstract class Signal<TParam1, TParam2, TParam3>
    {
        public event Action<TParam1, TParam2, TParam3> Event;

        internal void Fire(TParam1 p1, TParam2 p2, TParam3 p3)
        {
            if (Event != null)
            {
                Event(p1, p2, p3);
            }
        }

        public abstract class TriggerBase : TriggerBaseCore
        {
            public void Fire(TParam1 p1, TParam2 p2 = default(TParam2), TParam3 p3 = default(TParam3))
            {
                GetSignal<Signal<TParam1, TParam2, TParam3>>().Fire(p1, p2, p3);
            }
        }
    }
}
