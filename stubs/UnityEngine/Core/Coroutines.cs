// Stand-in for Unity coroutines (Unity engine): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil, AsyncOperation, and the scheduler that runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// In Unity this class and WaitUntil derive from CustomYieldInstruction; here they are plain
    /// classes that only the scheduler's type switch recognises.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;

        public float progress => progressValue;
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal int waitFrame;          // resume only in a later frame than this
        internal Func<bool> ready;       // null: ready once waitFrame has passed
        internal bool endOfFrame;        // waits for WaitForEndOfFrame

        internal Coroutine() { }
    }

    /// <summary>The coroutine scheduler driven by EngineHost.Step.</summary>
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in running)
                if (co.owner == (object)owner && co.root == routine) co.finished = true;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == (object)owner) co.finished = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running)
                if (co.owner == (object)owner) co.finished = true;
        }

        /// <summary>Resumes every coroutine whose wait is over (endOfFrame: those waiting for the end of the frame).</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.finished || co.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && Time.frameCount <= co.waitFrame) continue;
                if (co.ready != null)
                {
                    bool ok;
                    try { ok = co.ready(); }
                    catch (Exception e) { Engine.Report(e); co.finished = true; continue; }
                    if (!ok) continue;
                }
                Advance(co);
            }
            running.RemoveAll(c => c.finished);
        }

        /// <summary>Runs the coroutine until its next wait.</summary>
        private static void Advance(Coroutine co)
        {
            co.ready = null;
            co.endOfFrame = false;
            while (!co.finished)
            {
                if (co.owner.destroyed || co.owner.go == null || !co.owner.go.activeInHierarchy) { co.finished = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); co.finished = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.finished = true;
                    continue;
                }
                object y = top.Current;
                co.waitFrame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        double until = Time.timeD + w.seconds - 1e-6;
                        co.ready = () => Time.timeD >= until;
                        return;
                    case WaitForSecondsRealtime w:
                        double untilReal = Time.unscaledTimeD + w.seconds - 1e-6;
                        co.ready = () => Time.unscaledTimeD >= untilReal;
                        return;
                    case WaitUntil w:
                        bool ok;
                        try { ok = w.predicate(); }
                        catch (Exception e) { Engine.Report(e); co.finished = true; return; }
                        if (ok) continue;
                        co.ready = w.predicate;
                        return;
                    case Coroutine other:
                        if (other.finished) continue;
                        co.ready = () => other.finished;
                        return;
                    case AsyncOperation op:
                        if (op.done) continue;
                        co.ready = () => op.done;
                        return;
                    case WaitForEndOfFrame _:
                        co.endOfFrame = true;
                        return;
                    default:
                        return;     // null or anything else: next frame
                }
            }
        }
    }
}
