// Part of the stand-in for Unity's engine: Object.Instantiate as a deep copy; written for this project, no Unity code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    // Copies a GameObject hierarchy with its components. Like Unity's serialisation: fields of the project's
    // scripts are copied when public or [SerializeField] (and not [NonSerialized]), with serialisable types only;
    // engine components (this assembly) copy all their fields. Delegates are never copied. References to objects
    // inside the copied hierarchy are remapped to the copy; references outside stay as they are.
    internal sealed class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly object Skip = new object();
        readonly Dictionary<Object, Object> m_Map = new Dictionary<Object, Object>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.m_GameObject;
            if (srcGo == null) return CloneAsset(original);

            var cl = new Cloner();
            GameObject root = cl.CreateTree(srcGo, null);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in new List<KeyValuePair<Object, Object>>(cl.m_Map)) cl.CopyComponent(kv.Key, kv.Value);

            Transform rt = root.m_Transform;
            Transform srcT = srcGo.m_Transform;
            if (pos.HasValue)
            {
                if (parent != null) AttachRaw(rt, parent);
                rt.position = pos.Value;
                rt.rotation = rot.Value;
            }
            else if (parent != null)
            {
                if (worldSpace)
                {
                    Vector3 wp = srcT.position, ws = srcT.lossyScale;
                    Quaternion wr = srcT.rotation;
                    AttachRaw(rt, parent);
                    rt.rotation = wr;
                    Vector3 ps = parent.lossyScale;
                    rt.m_LocalScale = new Vector3(ps.x != 0f ? ws.x / ps.x : 0f, ps.y != 0f ? ws.y / ps.y : 0f, ps.z != 0f ? ws.z / ps.z : 0f);
                    rt.position = wp;
                }
                else AttachRaw(rt, parent);
            }
            EngineLoop.SetAsset(root, false);
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            if (srcComp != null)
            {
                Object mapped;
                return cl.m_Map.TryGetValue(srcComp, out mapped) ? mapped : null;
            }
            return root;
        }

        static void AttachRaw(Transform child, Transform parent)
        {
            EngineLoop.RemoveRoot(child);
            child.m_Parent = parent;
            parent.m_Children.Add(child);
        }

        GameObject CreateTree(GameObject src, Transform parent)
        {
            var go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.hideFlags = src.hideFlags;
            if (src.m_Transform is RectTransform) EngineLoop.MakeRectTransform(go);
            m_Map[src] = go;
            m_Map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component copy;
                try { copy = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); continue; }
                EngineLoop.Attach(go, copy);
                m_Map[c] = copy;
            }
            if (parent != null) AttachRaw(go.m_Transform, parent);
            foreach (Transform child in src.m_Transform.m_Children) CreateTree(child.m_GameObject, go.m_Transform);
            return go;
        }

        void CopyComponent(Object srcObj, Object dstObj)
        {
            Transform st = srcObj as Transform;
            if (st != null)
            {
                Transform dt = (Transform)dstObj;
                dt.m_LocalRotation = st.m_LocalRotation;
                dt.m_LocalScale = st.m_LocalScale;
                dt.m_LocalPosition = st.m_LocalPosition;
                CopyFields(st, dt, typeof(Transform));
                return;
            }
            Component sc = srcObj as Component;
            if (sc == null) return;
            Behaviour sb = sc as Behaviour;
            if (sb != null) ((Behaviour)dstObj).m_Enabled = sb.m_Enabled;
            CopyFields(sc, dstObj, typeof(MonoBehaviour));
        }

        void CopyFields(object src, object dst, Type stopAt)
        {
            for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!engine && !IsSerializable(f.FieldType, 0)) continue;
                    object v = CopyValue(f.GetValue(src), engine, 0);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static bool IsSerializable(Type t, int depth)
        {
            if (depth > 7) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], depth + 1);
            if (t.Assembly == s_Engine) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsValueType) return t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        object CopyValue(object v, bool engine, int depth)
        {
            // A null value stays null in the copy; Unity's serialisation gives a project script's
            // null array, list or [Serializable] class field an empty instance in the clone
            // instead.
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return m_Map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            // a project's serializable struct is copied field by field (its object references are remapped), other values as they are
            if ((t.IsValueType && (t.IsPrimitive || t.IsEnum || t.Assembly == s_Engine || !t.IsDefined(typeof(SerializableAttribute), false))) || v is string) return v;
            if (v is Delegate) return Skip;
            if (depth > 10) return engine ? v : Skip;
            Array arr = v as Array;
            if (arr != null)
            {
                if (arr.Rank != 1) return engine ? v : Skip;
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), engine, depth + 1);
                    if (e == Skip) return Skip;
                    copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t, src.Count);
                foreach (object item in src)
                {
                    object e = CopyValue(item, engine, depth + 1);
                    if (e == Skip) return Skip;
                    copy.Add(e);
                }
                return copy;
            }
            if (engine && t.Assembly != s_Engine)
            {
                IDictionary dict = v as IDictionary;
                if (dict != null && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                    foreach (DictionaryEntry de in dict)
                    {
                        object e = CopyValue(de.Value, true, depth + 1);
                        copy[de.Key] = e == Skip ? de.Value : e;
                    }
                    return copy;
                }
                return v;
            }
            bool typeIsEngine = t.Assembly == s_Engine;
            if (!typeIsEngine && !t.IsDefined(typeof(SerializableAttribute), false)) return engine ? v : Skip;
            object obj;
            // The copy keeps the value's runtime type; Unity serialises a [Serializable] class
            // field by its declared type, so a subclass instance turns into the base type in the
            // clone.
            try { obj = Activator.CreateInstance(t, true); }
            catch (Exception) { obj = FormatterServices.GetUninitializedObject(t); }
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                bool be = bt.Assembly == s_Engine;
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!be && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!be && !IsSerializable(f.FieldType, 0)) continue;
                    object e = CopyValue(f.GetValue(v), be, depth + 1);
                    if (e != Skip) f.SetValue(obj, e);
                }
            }
            return obj;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = original.CloneAsset();
            copy.m_InstanceID = Object.NewId();
            copy.m_Destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
