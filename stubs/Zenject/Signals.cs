// Stands in for Zenject's newer signals (namespace Zenject): `class X : Signal<X, P1..P4>` with Fire(args) and
// `signal += handler` / `signal -= handler`; Container.DeclareSignal<X>() makes X one object per container.
// Trailing Fire arguments may be left out (callers do): they get default values.
// The one-type-argument form Signal<X> (no parameters) shares its arity with the old Zenject.Commands.Signal<P1>:
// the files that import both namespaces name the old one in full.
using System;

namespace Zenject
{
    public abstract class Signal<TDerived>
        where TDerived : Signal<TDerived>
    {
        private Action _listeners;

        public void Fire()
        {
            if (_listeners != null)
            {
                _listeners();
            }
        }

        public static TDerived operator +(Signal<TDerived> signal, Action listener)
        {
            signal._listeners += listener;
            return (TDerived) signal;
        }

        public static TDerived operator -(Signal<TDerived> signal, Action listener)
        {
            signal._listeners -= listener;
            return (TDerived) signal;
        }
    }

    public abstract class Signal<TDerived, TParam1>
        where TDerived : Signal<TDerived, TParam1>
    {
        private Action<TParam1> _listeners;

        public void Fire(TParam1 p1)
        {
            if (_listeners != null)
            {
                _listeners(p1);
            }
        }

        public static TDerived operator +(Signal<TDerived, TParam1> signal, Action<TParam1> listener)
        {
            signal._listeners += listener;
            return (TDerived) signal;
        }

        public static TDerived operator -(Signal<TDerived, TParam1> signal, Action<TParam1> listener)
        {
            signal._listeners -= listener;
            return (TDerived) signal;
        }
    }

    public abstract class Signal<TDerived, TParam1, TParam2>
        where TDerived : Signal<TDerived, TParam1, TParam2>
    {
        private Action<TParam1, TParam2> _listeners;

        public void Fire(TParam1 p1, TParam2 p2 = default(TParam2))
        {
            if (_listeners != null)
            {
                _listeners(p1, p2);
            }
        }

        public static TDerived operator +(Signal<TDerived, TParam1, TParam2> signal, Action<TParam1, TParam2> listener)
        {
            signal._listeners += listener;
            return (TDerived) signal;
        }

        public static TDerived operator -(Signal<TDerived, TParam1, TParam2> signal, Action<TParam1, TParam2> listener)
        {
            signal._listeners -= listener;
            return (TDerived) signal;
        }
    }

    public abstract class Signal<TDerived, TParam1, TParam2, TParam3>
        where TDerived : Signal<TDerived, TParam1, TParam2, TParam3>
    {
        private Action<TParam1, TParam2, TParam3> _listeners;

        public void Fire(TParam1 p1, TParam2 p2 = default(TParam2), TParam3 p3 = default(TParam3))
        {
            if (_listeners != null)
            {
                _listeners(p1, p2, p3);
            }
        }

        public static TDerived operator +(Signal<TDerived, TParam1, TParam2, TParam3> signal, Action<TParam1, TParam2, TParam3> listener)
        {
            signal._listeners += listener;
            return (TDerived) signal;
        }

        public static TDerived operator -(Signal<TDerived, TParam1, TParam2, TParam3> signal, Action<TParam1, TParam2, TParam3> listener)
        {
            signal._listeners -= listener;
            return (TDerived) signal;
        }
    }

    public abstract class Signal<TDerived, TParam1, TParam2, TParam3, TParam4>
        where TDerived : Signal<TDerived, TParam1, TParam2, TParam3, TParam4>
    {
        private Action<TParam1, TParam2, TParam3, TParam4> _listeners;

        public void Fire(TParam1 p1, TParam2 p2 = default(TParam2), TParam3 p3 = default(TParam3), TParam4 p4 = default(TParam4))
        {
            if (_listeners != null)
            {
                _listeners(p1, p2, p3, p4);
            }
        }

        public static TDerived operator +(Signal<TDerived, TParam1, TParam2, TParam3, TParam4> signal, Action<TParam1, TParam2, TParam3, TParam4> listener)
        {
            signal._listeners += listener;
            return (TDerived) signal;
        }

        public static TDerived operator -(Signal<TDerived, TParam1, TParam2, TParam3, TParam4> signal, Action<TParam1, TParam2, TParam3, TParam4> listener)
        {
            signal._listeners -= listener;
            return (TDerived) signal;
        }
    }
}
