// Part of the stand-in for Unity's engine: runs coroutines on the simulated frame loop; written for this project, no Unity code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineRunner
    {
        static readonly List<Coroutine> s_Active = new List<Coroutine>();

        internal static void Clear()
        {
            foreach (Coroutine c in s_Active) c.m_Done = true;
            s_Active.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (!Object.IsAlive(owner) || !owner.gameObject.activeInHierarchy)
            {
                string n = Object.IsAlive(owner) ? owner.gameObject.name : "(destroyed)";
                Debug.LogError("Coroutine couldn't be started because the the game object '" + n + "' is inactive!");
                return null;
            }
            var co = new Coroutine();
            co.m_Owner = owner;
            co.m_Root = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_Active.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done || co.m_Running) return;
            co.m_Running = true;
            co.m_Wait = Coroutine.Wait.None;
            co.m_WaitObject = null;
            try
            {
                while (!co.m_Done)
                {
                    IEnumerator top = co.m_Stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); return; }
                    if (co.m_Done) return;
                    if (!moved)
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0) { Finish(co); return; }
                        continue;
                    }
                    object cur = top.Current;
                    if (cur == null) { WaitFrames(co, Coroutine.Wait.NextFrame); return; }
                    WaitForSeconds ws = cur as WaitForSeconds;
                    if (ws != null)
                    {
                        WaitFrames(co, Coroutine.Wait.Seconds);
                        co.m_Until = Time.time + ws.m_Seconds;
                        return;
                    }
                    if (cur is WaitForEndOfFrame) { co.m_Wait = Coroutine.Wait.EndOfFrame; return; }
                    if (cur is WaitForFixedUpdate) { WaitFrames(co, Coroutine.Wait.Fixed); return; }
                    Coroutine other = cur as Coroutine;
                    if (other != null)
                    {
                        if (other.m_Done) continue;
                        co.m_Wait = Coroutine.Wait.Coroutine;
                        co.m_WaitObject = other;
                        if (other.m_Waiters == null) other.m_Waiters = new List<Coroutine>();
                        other.m_Waiters.Add(co);
                        return;
                    }
                    CustomYieldInstruction cy = cur as CustomYieldInstruction;
                    if (cy != null)
                    {
                        bool wait;
                        try { wait = cy.keepWaiting; }
                        catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); return; }
                        if (!wait) continue;
                        co.m_Wait = Coroutine.Wait.Custom;
                        co.m_WaitObject = cy;
                        return;
                    }
                    AsyncOperation op = cur as AsyncOperation;
                    if (op != null)
                    {
                        if (op.isDone) continue;
                        co.m_Wait = Coroutine.Wait.Async;
                        co.m_WaitObject = op;
                        return;
                    }
                    IEnumerator nested = cur as IEnumerator;
                    if (nested != null) { co.m_Stack.Push(nested); continue; }
                    WaitFrames(co, Coroutine.Wait.NextFrame);
                    return;
                }
            }
            finally { co.m_Running = false; }
        }

        static void WaitFrames(Coroutine co, Coroutine.Wait w)
        {
            co.m_Wait = w;
            co.m_ReadyFrame = Time.frameCount + 1;
        }

        static void Finish(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Stack.Clear();
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            if (waiters == null) return;
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Coroutine && w.m_WaitObject == co) Step(w);
        }

        static bool OwnerRunning(Coroutine co)
        {
            return Object.IsAlive(co.m_Owner) && co.m_Owner.gameObject.activeInHierarchy;
        }

        // Resumes coroutines whose wait ended: phase 0 = after Update, 1 = after FixedUpdate, 2 = end of frame.
        internal static void Resume(int phase)
        {
            if (s_Active.Count == 0) return;
            Coroutine[] snapshot = s_Active.ToArray();
            int frame = Time.frameCount;
            foreach (Coroutine co in snapshot)
            {
                if (co.m_Done || co.m_Running) continue;
                if (!OwnerRunning(co)) { Finish(co); continue; }
                bool ready = false;
                switch (co.m_Wait)
                {
                    case Coroutine.Wait.NextFrame: ready = phase == 0 && frame >= co.m_ReadyFrame; break;
                    case Coroutine.Wait.Seconds: ready = phase == 0 && frame >= co.m_ReadyFrame && Time.time >= co.m_Until; break;
                    case Coroutine.Wait.Fixed: ready = phase == 1 && frame >= co.m_ReadyFrame; break;
                    case Coroutine.Wait.EndOfFrame: ready = phase == 2; break;
                    case Coroutine.Wait.Async: ready = phase == 0 && ((AsyncOperation)co.m_WaitObject).isDone; break;
                    case Coroutine.Wait.Custom:
                        if (phase != 0) break;
                        try { ready = !((CustomYieldInstruction)co.m_WaitObject).keepWaiting; }
                        catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); }
                        break;
                }
                if (ready) Step(co);
            }
            s_Active.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine co in s_Active.ToArray())
                if (co.m_Owner == owner && !co.m_Done && ReferenceEquals(co.m_Root, routine)) Finish(co);
        }
        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            // The owner argument is ignored, so any MonoBehaviour can stop this coroutine, unlike
            // Unity, where StopCoroutine has to be called on the MonoBehaviour that started it.
            if (routine != null && !routine.m_Done) Finish(routine);
        }
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Active.ToArray())
                if (co.m_Owner == owner && !co.m_Done && co.m_MethodName == methodName) Finish(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Active.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && !co.m_Done) Finish(co);
        }
        internal static void StopAllIn(HashSet<MonoBehaviour> owners)
        {
            foreach (Coroutine co in s_Active.ToArray())
                if (!co.m_Done && owners.Contains(co.m_Owner)) Finish(co);
        }
    }
}
