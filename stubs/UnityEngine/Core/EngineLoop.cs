// Part of the stand-in for Unity's engine: object registry, messages and the frame loop; written for this project, no Unity code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Transform> s_Roots = new List<Transform>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Named = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static bool s_InFrame;
        internal static int s_ActiveSceneHandle = 1;
        static bool s_Compacting;

        // ---------------- registry ----------------
        internal static void RegisterGameObject(GameObject go)
        {
            go.m_SceneHandle = s_ActiveSceneHandle;
            s_GameObjects.Add(go);
            s_Roots.Add(go.m_Transform);
        }
        internal static List<Transform> RootList() { return s_Roots; }
        internal static void RemoveRoot(Transform t) { s_Roots.Remove(t); }
        internal static void AddRoot(Transform t) { if (!s_Roots.Contains(t)) s_Roots.Add(t); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
        }
        internal static IEnumerable<Transform> Roots()
        {
            foreach (Transform t in s_Roots.ToArray())
                if (!t.m_Destroyed && !t.m_GameObject.m_IsAsset) yield return t;
        }
        internal static void SetAsset(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            foreach (Transform c in go.m_Transform.m_Children) SetAsset(c.m_GameObject, asset);
        }
        internal static void ParentChanged(Transform t) { }

        internal static void CollectObjectsOfType(Type type, List<Object> result, bool includeInactive)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (GameObject go in SceneObjects())
                    if (includeInactive || go.activeInHierarchy) result.Add(go);
                if (type == typeof(GameObject)) return;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in SceneObjects())
                    if (go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rooted = name[0] == '/';
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != first || (rooted && go.m_Transform.m_Parent != null)) continue;
                Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        // ---------------- messages ----------------
        static Messages GetMessages(Type type)
        {
            Messages m;
            if (s_Messages.TryGetValue(type, out m)) return m;
            m = new Messages
            {
                Awake = FindMessage(type, "Awake"), OnEnable = FindMessage(type, "OnEnable"), Start = FindMessage(type, "Start"),
                Update = FindMessage(type, "Update"), LateUpdate = FindMessage(type, "LateUpdate"), FixedUpdate = FindMessage(type, "FixedUpdate"), OnGUI = FindMessage(type, "OnGUI"),
                OnDisable = FindMessage(type, "OnDisable"), OnDestroy = FindMessage(type, "OnDestroy"), OnApplicationQuit = FindMessage(type, "OnApplicationQuit"),
            };
            s_Messages[type] = m;
            return m;
        }
        static MethodInfo FindMessage(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsAbstract && !mi.ContainsGenericParameters) return mi;
            }
            return null;
        }
        static object Call(MonoBehaviour mb, MethodInfo mi)
        {
            if (mi == null) return null;
            try { return mi.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            catch (Exception e) { Debug.LogException(e, mb); }
            return null;
        }

        static MethodInfo FindNamed(Type type, string name, bool withArg)
        {
            var key = new KeyValuePair<Type, string>(type, name + (withArg ? "/1" : "/0"));
            MethodInfo found;
            if (s_Named.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0)) { found = mi; break; }
            s_Named[key] = found;
            return found;
        }
        internal static bool InvokeByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo mi = null;
            if (arg != null) mi = FindNamed(mb.GetType(), name, true);
            if (mi == null) mi = FindNamed(mb.GetType(), name, false);
            if (mi == null) mi = FindNamed(mb.GetType(), name, true);
            if (mi == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return false;
            }
            object[] args = mi.GetParameters().Length == 1 ? new[] { arg } : null;
            object r;
            try { r = mi.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); return true; }
            catch (Exception e) { Debug.LogException(e, mb); return true; }
            IEnumerator en = r as IEnumerator;
            if (en != null && mb.gameObject.activeInHierarchy) CoroutineRunner.Start(mb, en, name);
            return true;
        }
        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo mi = arg != null ? FindNamed(mb.GetType(), name, true) : null;
            if (mi == null) mi = FindNamed(mb.GetType(), name, false);
            if (mi == null) mi = FindNamed(mb.GetType(), name, true);
            if (mi == null) return null;
            object[] args = mi.GetParameters().Length == 1 ? new[] { arg } : null;
            try { return mi.Invoke(mb, args) as IEnumerator; }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            return null;
        }

        // ---------------- components and activation ----------------
        internal static Component AddComponent(GameObject go, Type type, bool sendMessages)
        {
            if (!Object.IsAlive(go)) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return MakeRectTransform(go);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null) AddComponent(go, req, sendMessages);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            Attach(go, c);
            if (sendMessages) ComponentAdded(c);
            return c;
        }
        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
        }
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !c.m_GameObject.activeInHierarchy) return;
            WakeAndEnable(mb);
        }
        static void WakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, GetMessages(mb.GetType()).Awake);
            }
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                if (!mb.m_Started) mb.m_StartPending = true;
                Call(mb, GetMessages(mb.GetType()).OnEnable);
            }
        }
        internal static RectTransform MakeRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            RectTransform rt = old as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            rt.CopyFrom(old);
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            else
            {
                int i = s_Roots.IndexOf(old);
                if (i >= 0) s_Roots[i] = rt; else s_Roots.Add(rt);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            return rt;
        }

        static void Subtree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform c in go.m_Transform.m_Children) Subtree(c.m_GameObject, result);
        }
        static List<MonoBehaviour> BehavioursOf(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) list.Add(mb);
            }
            return list;
        }
        internal static void Activate(GameObject go)
        {
            var objs = new List<GameObject>();
            Subtree(go, objs);
            foreach (GameObject o in objs)
            {
                if (o.m_Destroyed || !o.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in BehavioursOf(o))
                {
                    if (mb.m_Destroyed || !o.activeInHierarchy) continue;
                    WakeAndEnable(mb);
                }
            }
        }
        internal static void Deactivate(GameObject go)
        {
            var objs = new List<GameObject>();
            Subtree(go, objs);
            var owners = new HashSet<MonoBehaviour>();
            foreach (GameObject o in objs)
                foreach (MonoBehaviour mb in BehavioursOf(o))
                {
                    owners.Add(mb);
                    if (mb.m_OnEnableCalled && !o.activeInHierarchy)
                    {
                        mb.m_OnEnableCalled = false;
                        Call(mb, GetMessages(mb.GetType()).OnDisable);
                    }
                }
            CoroutineRunner.StopAllIn(owners);
        }
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) WakeAndEnable(mb);
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, GetMessages(mb.GetType()).OnDisable);
            }
        }

        // ---------------- destruction ----------------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, GetMessages(mb.GetType()).OnDisable); }
                    if (mb.m_Awoken) Call(mb, GetMessages(mb.GetType()).OnDestroy);
                    CoroutineRunner.StopAll(mb);
                    Invoker.Cancel(mb, null);
                }
                c.m_Destroyed = true;
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
            obj.OnDestroyed();
        }
        static void DestroyGameObject(GameObject go)
        {
            var objs = new List<GameObject>();
            Subtree(go, objs);
            if (go.activeInHierarchy)
            {
                go.m_ActiveSelf = false;
                Deactivate(go);
                go.m_ActiveSelf = true;
            }
            foreach (GameObject o in objs)
                foreach (MonoBehaviour mb in BehavioursOf(o))
                    if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, GetMessages(mb.GetType()).OnDestroy);
            foreach (GameObject o in objs)
            {
                o.m_Destroyed = true;
                foreach (Component c in o.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) { CoroutineRunner.StopAll(mb); Invoker.Cancel(mb, null); }
                }
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else s_Roots.Remove(t);
        }
        static void ProcessDestroys()
        {
            if (s_TimedDestroy.Count > 0)
            {
                float now = Time.time;
                foreach (var kv in s_TimedDestroy.ToArray())
                    if (now >= kv.Key) { s_TimedDestroy.Remove(kv); ScheduleDestroy(kv.Value, 0f); }
            }
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }
        internal static void DestroyAll(bool keepDontDestroyOnLoad)
        {
            foreach (Transform t in s_Roots.ToArray())
            {
                if (t.m_Destroyed || t.m_GameObject.m_IsAsset) continue;
                if (keepDontDestroyOnLoad && t.m_GameObject.m_SceneHandle == SceneManagement.SceneManager.DontDestroyHandle) continue;
                DestroyNow(t.m_GameObject);
            }
            Compact();
        }
        internal static void Reset()
        {
            DestroyAll(false);
            foreach (GameObject go in s_GameObjects) go.m_Destroyed = true;
            s_GameObjects.Clear();
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_Operations.Clear();
            s_Touching2D.Clear();
            CoroutineRunner.Clear();
            Invoker.Clear();
        }
        static void Compact()
        {
            if (s_Compacting) return;
            s_Compacting = true;
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Roots.RemoveAll(t => t.m_Destroyed);
            s_Compacting = false;
        }

        // ---------------- async operations ----------------
        internal static void TrackOperation(AsyncOperation op) { s_Operations.Add(op); }
        static void PollOperations()
        {
            if (s_Operations.Count == 0) return;
            foreach (AsyncOperation op in s_Operations.ToArray())
                if (op.Poll()) s_Operations.Remove(op);
        }

        // ---------------- the frame ----------------
        static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_StartPending || mb.m_Started || mb.m_Destroyed) continue;
                    if (!mb.isActiveAndEnabled) continue;
                    mb.m_StartPending = false;
                    mb.m_Started = true;
                    any = true;
                    IEnumerator e = Call(mb, GetMessages(mb.GetType()).Start) as IEnumerator;
                    if (e != null && mb.isActiveAndEnabled) CoroutineRunner.Start(mb, e, "Start");
                }
                if (!any) break;
            }
        }
        static void RunPhase(int which)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled || !mb.m_OnEnableCalled) continue;
                Messages m = GetMessages(mb.GetType());
                MethodInfo mi = which == 0 ? m.FixedUpdate : which == 1 ? m.Update : which == 2 ? m.LateUpdate : m.OnGUI;
                if (mi == null || !mb.m_GameObject.activeInHierarchy) continue;
                Call(mb, mi);
            }
        }
        internal static void RunFrame()
        {
            s_InFrame = true;
            try
            {
                ProcessDestroys();
                Time.Advance();
                EngineHost.RaiseFrameStarted();
                SceneManagement.SceneManager.ProcessPendingLoad();
                PollOperations();
                RunStarts();
                // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero
                // or more times per frame to keep a fixed time step.
                RunPhase(0);
                SendTriggers2D();
                SendTriggers3D();
                CoroutineRunner.Resume(1);
                RunStarts();
                RunPhase(1);
                Invoker.Run();
                CoroutineRunner.Resume(0);
                RunPhase(2);
                Canvas.SendWillRenderCanvases();
                SendVisibility();
                GUI.BeginPass();
                // OnGUI is called once per frame here, while Unity calls it several times per
                // frame, once for each GUI event such as layout and repaint.
                RunPhase(3);
                GUI.EndPass();
                CoroutineRunner.Resume(2);
                ProcessDestroys();
                Input.EndFrame();
                Compact();
            }
            finally { s_InFrame = false; }
        }
        // OnBecameVisible/OnBecameInvisible to the scripts beside a renderer when Renderer.isVisible changes (nothing is
        // culled: a renderer is seen while enabled and active); sent after LateUpdate, where Unity culls.
        static void SendVisibility()
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.m_Components.ToArray())
                {
                    Renderer r = c as Renderer;
                    if (r == null || r.m_Destroyed || r.m_Seen == r.isVisible) continue;
                    r.m_Seen = !r.m_Seen;
                    foreach (MonoBehaviour mb in BehavioursOf(go))
                        if (mb.m_Awoken) Call(mb, FindNamed(mb.GetType(), r.m_Seen ? "OnBecameVisible" : "OnBecameInvisible", false));
                }
        }
        // OnTriggerEnter2D/Stay2D/Exit2D to the scripts beside two overlapping 2D colliders, one of them a trigger and one
        // with a Rigidbody2D (as Unity's 2D physics pairs them); sent after FixedUpdate, in the physics step, to disabled scripts too.
        static HashSet<KeyValuePair<Collider2D, Collider2D>> s_Touching2D = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
        static void SendTriggers2D()
        {
            var all = new List<Collider2D>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.m_Components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && !col.m_Destroyed && col.m_Enabled && go.activeInHierarchy) all.Add(col);
                }
            var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!a.isTrigger && !b.isTrigger || ra == null && rb == null || ra == rb || !a.IsTouching(b)) continue;
                    var pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    now.Add(pair);
                    string name = s_Touching2D.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    SendTrigger2D(a, b, name);
                    SendTrigger2D(b, a, name);
                }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in s_Touching2D)
            {
                if (now.Contains(pair) || pair.Key.m_Destroyed || pair.Value.m_Destroyed) continue;
                SendTrigger2D(pair.Key, pair.Value, "OnTriggerExit2D");
                SendTrigger2D(pair.Value, pair.Key, "OnTriggerExit2D");
            }
            s_Touching2D = now;
        }
        static void SendTrigger2D(Collider2D to, Collider2D other, string name)
        {
            if (to.m_Destroyed || other.m_Destroyed) return;
            foreach (MonoBehaviour mb in BehavioursOf(to.m_GameObject))
            {
                MethodInfo mi = FindNamed(mb.GetType(), name, true);
                if (mi == null || !mb.m_Awoken) continue;
                try { mi.Invoke(mb, new object[] { other }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            }
        }
        // OnTriggerEnter/Stay/Exit likewise between two 3D colliders whose bounds share a volume, one of them a trigger and one with a
        // Rigidbody that the other has not; the same pair found from both sides is sent once.
        static HashSet<KeyValuePair<Collider, Collider>> s_Touching3D = new HashSet<KeyValuePair<Collider, Collider>>();
        // bounds that share a volume: a thing standing on the floor only touches it
        static bool Overlap(Bounds a, Bounds b)
        {
            // Unity tests the colliders' actual shapes, but here only their axis-aligned bounds
            // are compared, so two spheres whose bounding boxes overlap count as touching even
            // when the spheres do not.
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
        }
        static void SendTriggers3D()
        {
            Collider.s_All.RemoveAll(c => c.m_Destroyed);
            var all = new List<Collider>();
            var bodies = new List<Collider>();
            foreach (Collider c in Collider.s_All)
            {
                if (!c.enabled || c.m_GameObject == null || c.m_GameObject.m_IsAsset || !c.m_GameObject.activeInHierarchy) continue;
                all.Add(c);
                if (c.attachedRigidbody != null) bodies.Add(c);
            }
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider a in bodies)
                foreach (Collider b in all)
                {
                    if (!a.isTrigger && !b.isTrigger || a.attachedRigidbody == b.attachedRigidbody || !Overlap(a.bounds, b.bounds)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    if (now.Contains(new KeyValuePair<Collider, Collider>(b, a))) continue;
                    now.Add(pair);
                    string name = s_Touching3D.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                    SendTrigger(a.m_GameObject, b, name);
                    SendTrigger(b.m_GameObject, a, name);
                }
            foreach (KeyValuePair<Collider, Collider> pair in s_Touching3D)
            {
                if (now.Contains(pair) || pair.Key.m_Destroyed || pair.Value.m_Destroyed) continue;
                SendTrigger(pair.Key.m_GameObject, pair.Value, "OnTriggerExit");
                SendTrigger(pair.Value.m_GameObject, pair.Key, "OnTriggerExit");
            }
            s_Touching3D = now;
        }
        static void SendTrigger(GameObject to, Collider other, string name)
        {
            foreach (MonoBehaviour mb in BehavioursOf(to))
            {
                MethodInfo mi = FindNamed(mb.GetType(), name, true);
                if (mi == null || !mb.m_Awoken) continue;
                try { mi.Invoke(mb, new object[] { other }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            }
        }
        internal static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Call(mb, GetMessages(mb.GetType()).OnApplicationQuit);
        }
    }
}
