// Stand-in for the Unity engine: coroutine handles and yield instructions.
// The player loop (PlayerLoop.cs) steps them: null waits a frame, WaitForSeconds waits on the loop's scaled clock,
// WaitForEndOfFrame resumes after LateUpdate, a yielded Coroutine or AsyncOperation waits until it is done, and
// IEnumerators (CustomYieldInstruction included, such as WWW) run nested.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_yieldFrame;
        internal int m_yieldPhase;
        internal float m_resumeTime;
        internal bool m_done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Waits on the unscaled clock, so a zero time scale doesn't hold it.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_WaitUntil;

        public WaitForSecondsRealtime(float time)
        {
            m_WaitUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_WaitUntil; }
        }
    }

    // Yielded as a nested IEnumerator: waits a frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // An operation that finishes later; a coroutine that yields it resumes once isDone.
    // Engine code finishes it with SetDone(); subclasses may override isDone instead.
    public class AsyncOperation : YieldInstruction
    {
        private bool m_isDone;

        public virtual bool isDone
        {
            get { return m_isDone; }
        }

        internal void SetDone()
        {
            m_isDone = true;
        }
    }
}
