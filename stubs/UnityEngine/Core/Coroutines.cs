// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds(+Realtime), WaitForEndOfFrame,
// WaitForFixedUpdate, CustomYieldInstruction, WaitUntil, WaitWhile and AsyncOperation. EngineLoop steps them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_MethodName;
        internal string m_InvokeName;
        internal bool m_Done;
        internal object m_Wait;             // what the coroutine yielded last
        internal int m_WaitFrame;           // frame in which it yielded
        internal float m_WaitUntil;         // scaled time for WaitForSeconds
        internal bool m_Loop;               // restarted by its own routine with the same arguments: never ends, never waited for

        internal Coroutine() { }

        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            m_Stack.Clear();
            if (m_Owner != null) m_Owner.m_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntilTime = -1f;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait) Reset();
                return wait;
            }
        }

        public override void Reset() { m_WaitUntilTime = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_IsDone; } }

        public float progress { get; internal set; }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) value(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        // Called by EngineLoop once per frame while the operation is pending.
        internal virtual void Poll() { }

        internal void Finish()
        {
            if (m_IsDone) return;
            progress = 1f;
            m_IsDone = true;
            var c = m_Completed;
            m_Completed = null;
            if (c != null)
            {
                try { c(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal void Track() { EngineLoop.TrackOperation(this); }
    }

    // An operation that finishes after a given number of frames (scene loads, asset loads, bundle loads).
    internal class FrameOperation : AsyncOperation
    {
        private int m_FramesLeft;
        private readonly Action m_OnDone;

        internal FrameOperation(int frames, Action onDone)
        {
            m_FramesLeft = frames;
            m_OnDone = onDone;
            Track();
        }

        internal override void Poll()
        {
            // Progress here jumps between fixed values: 0.5 while frames remain, then 0.9. Unity
            // reports it climbing gradually. Holding activation back at 0.9 while
            // allowSceneActivation is false matches Unity.
            if (m_FramesLeft > 1) { m_FramesLeft--; progress = 0.5f; return; }
            progress = 0.9f;
            if (!allowSceneActivation) return;
            m_FramesLeft = 0;
            if (m_OnDone != null) m_OnDone();
            Finish();
        }
    }
}
