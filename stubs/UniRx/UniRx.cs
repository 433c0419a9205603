// Stand-in for UniRx (namespace UniRx), with the members the game calls:
// Observable.Start(function).ObserveOnMainThread().Subscribe(onNext) runs the function on a worker thread and hands
// its result to onNext on the main thread, in a later Update of the player loop; MainThreadDispatcher
// .StartUpdateMicroCoroutine(routine) steps a routine once an Update (its `yield return null` waits one frame).
// Both run on one hidden object that outlives scene loads, made on first use (on the main thread).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UniRx
{
    /// <summary>
    /// Start wraps the function in an observable that runs it on a Task when subscribed;
    /// ObserveOnMainThread turns each notification into an action on the dispatcher's queue, and
    /// the dispatcher's runner object drains that queue, then steps the micro coroutines, in its
    /// Update.
    /// </summary>
    public static class Observable
    {
        public static IObservable<T> Start<T>(Func<T> function)
        {
            return new StartObservable<T>(function);
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new MainThreadObservable<T>(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        private class StartObservable<T> : IObservable<T>
        {
            private readonly Func<T> _function;

            public StartObservable(Func<T> function)
            {
                _function = function;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                Task.Run(() =>
                {
                    T result;
                    try
                    {
                        result = _function();
                    }
                    catch (Exception exception)
                    {
                        observer.OnError(exception);
                        return;
                    }
                    observer.OnNext(result);
                    observer.OnCompleted();
                });
                // Disposing this does nothing, so a result still reaches onNext; in UniRx,
                // disposing a subscription stops further notifications.
                return new Subscription();
            }
        }

        private class MainThreadObservable<T> : IObservable<T>
        {
            private readonly IObservable<T> _source;

            public MainThreadObservable(IObservable<T> source)
            {
                _source = source;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                MainThreadDispatcher.EnsureRunner();
                return _source.Subscribe(new ActionObserver<T>(
                    value => MainThreadDispatcher.Post(() => observer.OnNext(value)),
                    exception => MainThreadDispatcher.Post(() => observer.OnError(exception)),
                    () => MainThreadDispatcher.Post(observer.OnCompleted)));
            }
        }

        private class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;
            private readonly Action<Exception> _onError;
            private readonly Action _onCompleted;

            public ActionObserver(Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
            {
                _onNext = onNext;
                // Without onError, an exception from the function is only logged; UniRx's
                // Subscribe(onNext) rethrows it instead.
                _onError = onError ?? (exception => Debug.LogException(exception));
                _onCompleted = onCompleted ?? (() => { });
            }

            public void OnNext(T value)
            {
                _onNext(value);
            }

            public void OnError(Exception error)
            {
                _onError(error);
            }

            public void OnCompleted()
            {
                _onCompleted();
            }
        }

        private class Subscription : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }

    public static class MainThreadDispatcher
    {
        private static readonly ConcurrentQueue<Action> _actions = new ConcurrentQueue<Action>();
        private static readonly List<IEnumerator> _microCoroutines = new List<IEnumerator>();
        private static Runner _runner;

        public static void StartUpdateMicroCoroutine(IEnumerator routine)
        {
            EnsureRunner();
            _microCoroutines.Add(routine);
        }

        internal static void Post(Action action)
        {
            _actions.Enqueue(action);
        }

        internal static void EnsureRunner()
        {
            if (_runner != null)
            {
                return;
            }
            var gameObject = new GameObject("UniRxMainThreadDispatcher");
            Object.DontDestroyOnLoad(gameObject);
            _runner = gameObject.AddComponent<Runner>();
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                Action action;
                while (_actions.TryDequeue(out action))
                {
                    action();
                }
                for (var i = _microCoroutines.Count - 1; i >= 0; i--)
                {
                    if (!_microCoroutines[i].MoveNext())
                    {
                        _microCoroutines.RemoveAt(i);
                    }
                }
            }

            private void OnDestroy()
            {
                if (_runner == this)
                {
                    _runner = null;
                }
            }
        }
    }
}
