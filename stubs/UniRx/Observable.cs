// Stand-in for UniRx (Reactive Extensions for Unity), only the pipeline the game builds:
// Observable.Start(func) runs func on a thread-pool thread when subscribed; ObserveOnMainThread() hands
// each notification to MainThreadDispatcher, which delivers it from its Update on the Unity player loop;
// Subscribe(onNext) calls onNext with the value there (an exception of func is logged with
// Debug.LogException). Disposing the subscription before delivery drops the value.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx
{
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

        private sealed class StartObservable<T> : IObservable<T>
        {
            private readonly Func<T> _function;

            public StartObservable(Func<T> function)
            {
                _function = function;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                var subscription = new Subscription();
                Task.Run(() =>
                {
                    T result;
                    try
                    {
                        result = _function();
                    }
                    catch (Exception e)
                    {
                        if (!subscription.IsDisposed)
                        {
                            observer.OnError(e);
                        }
                        return;
                    }
                    if (!subscription.IsDisposed)
                    {
                        observer.OnNext(result);
                        observer.OnCompleted();
                    }
                });
                return subscription;
            }
        }

        private sealed class MainThreadObservable<T> : IObservable<T>
        {
            private readonly IObservable<T> _source;

            public MainThreadObservable(IObservable<T> source)
            {
                _source = source;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                MainThreadDispatcher.EnsureInstance();
                var subscription = new Subscription();
                subscription.Inner = _source.Subscribe(new PostingObserver<T>(observer, subscription));
                return subscription;
            }
        }

        private sealed class PostingObserver<T> : IObserver<T>
        {
            private readonly IObserver<T> _target;
            private readonly Subscription _subscription;

            public PostingObserver(IObserver<T> target, Subscription subscription)
            {
                _target = target;
                _subscription = subscription;
            }

            public void OnNext(T value)
            {
                MainThreadDispatcher.Post(() =>
                {
                    if (!_subscription.IsDisposed)
                    {
                        _target.OnNext(value);
                    }
                });
            }

            public void OnError(Exception error)
            {
                MainThreadDispatcher.Post(() =>
                {
                    if (!_subscription.IsDisposed)
                    {
                        _target.OnError(error);
                    }
                });
            }

            public void OnCompleted()
            {
                MainThreadDispatcher.Post(() =>
                {
                    if (!_subscription.IsDisposed)
                    {
                        _target.OnCompleted();
                    }
                });
            }
        }

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;

            public ActionObserver(Action<T> onNext)
            {
                _onNext = onNext;
            }

            public void OnNext(T value)
            {
                _onNext(value);
            }

            public void OnError(Exception error)
            {
                Debug.LogException(error);
            }

            public void OnCompleted()
            {
            }
        }

        private sealed class Subscription : IDisposable
        {
            private volatile bool _disposed;

            public IDisposable Inner;

            public bool IsDisposed
            {
                get { return _disposed; }
            }

            public void Dispose()
            {
                _disposed = true;
                if (Inner != null)
                {
                    Inner.Dispose();
                }
            }
        }
    }
}
