// Stand-in for UniRx's MainThreadDispatcher: a hidden object that survives scene loads and, from its
// Update on the Unity player loop, runs the work other threads posted (ObserveOnMainThread) and steps
// every micro coroutine once a frame (StartUpdateMicroCoroutine; such a coroutine yields null only).
// A world reset (the object destroyed) drops what the old world queued.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher _instance;
        private static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        private static readonly List<IEnumerator> _microCoroutines = new List<IEnumerator>();

        public static void StartUpdateMicroCoroutine(IEnumerator routine)
        {
            EnsureInstance();
            _microCoroutines.Add(routine);
        }

        /// <summary>Called from any thread; the action runs on the next Update.</summary>
        internal static void Post(Action action)
        {
            _posted.Enqueue(action);
        }

        /// <summary>Creates the dispatcher object; call on the main thread.</summary>
        internal static void EnsureInstance()
        {
            if (_instance == null)
            {
                _posted.Clear();
                _microCoroutines.Clear();
                var holder = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<MainThreadDispatcher>();
            }
        }

        private void Update()
        {
            var count = _posted.Count;
            Action action;
            for (var i = 0; i < count && _posted.TryDequeue(out action); i++)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            for (var i = 0; i < _microCoroutines.Count; i++)
            {
                var routine = _microCoroutines[i];
                bool running;
                try
                {
                    running = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    running = false;
                }
                if (!running)
                {
                    _microCoroutines.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
