// The rewrite's main-thread queue (no file of the project held it), written from its callers: SDK callbacks that may
// come on another thread hand their work over with UnityMainThreadDispatcher.Instance().Enqueue(action).
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Runs the queued actions in the next Update of the player loop, on an object that outlives scene loads (made
    /// on the first call, which comes from the main thread).
    /// </summary>
    public class UnityMainThreadDispatcher : MonoBehaviour
    {
        private static UnityMainThreadDispatcher _instance;

        private readonly ConcurrentQueue<Action> _actions = new ConcurrentQueue<Action>();

        public static UnityMainThreadDispatcher Instance()
        {
            if (_instance == null)
            {
                var gameObject = new GameObject("UnityMainThreadDispatcher");
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<UnityMainThreadDispatcher>();
            }
            return _instance;
        }

        public void Enqueue(Action action)
        {
            _actions.Enqueue(action);
        }

        private void Update()
        {
            Action action;
            while (_actions.TryDequeue(out action))
            {
                action();
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
                _instance = null;
        }
    }
}
