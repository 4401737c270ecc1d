// Part of the stand-in for Unity's engine: MonoBehaviour.Invoke/InvokeRepeating on simulated time; written for this project, no Unity code.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invoker
    {
        sealed class Entry { public MonoBehaviour owner; public string method; public float at, rate; public bool dead; }
        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Clear() { s_Entries.Clear(); }
        internal static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Entries.Add(new Entry { owner = owner, method = method, at = Time.time + time, rate = rate });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.dead = true;
            s_Entries.RemoveAll(e => e.dead);
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
                if (!e.dead && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
            return false;
        }
        internal static void Run()
        {
            if (s_Entries.Count == 0) return;
            float now = Time.time;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.dead) continue;
                if (!Object.IsAlive(e.owner)) { e.dead = true; continue; }
                if (now < e.at) continue;
                if (e.rate > 0f) e.at += e.rate; else e.dead = true;
                if (e.owner.isActiveAndEnabled || e.rate <= 0f) EngineLoop.InvokeByName(e.owner, e.method, null);
            }
            s_Entries.RemoveAll(e => e.dead);
        }
    }
}
