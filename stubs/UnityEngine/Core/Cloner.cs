// Stand-in machinery behind UnityEngine.Object.Instantiate (no Unity counterpart by this name): deep-clones a
// GameObject hierarchy with its components, copying serialized fields and remapping references inside the copy.
#pragma warning disable SYSLIB0050 // Type.IsSerializable / FieldInfo.IsNotSerialized: Unity's own serialization rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                var src = pair.Key as Component;
                if (src != null) CopyFields(src, (Component)pair.Value, map);
            }

            var rt = root.transform;
            if (parent != null)
            {
                root.m_Scene = null;
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldSpace)
                {
                    rt.position = srcGo.transform.position;
                    rt.rotation = srcGo.transform.rotation;
                }
            }
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;

            foreach (var c in map.Values.OfType<Component>()) EngineLoop.RegisterComponent(c);
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            map[src] = go;
            var st = src.transform;
            var t = go.transform;
            if (st.GetType() != typeof(Transform))
            {
                var nt = (Transform)EngineLoop.CreateComponent(st.GetType());
                nt.m_GameObject = go;
                nt.TakeOver(t);
                go.ComponentList[0] = nt;
                go.SetTransform(nt);
                t = nt;
            }
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (var c in src.ComponentList)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = EngineLoop.CreateComponent(c.GetType());
                nc.m_GameObject = go;
                var b = c as Behaviour;
                if (b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.ComponentList.Add(nc);
                map[c] = nc;
            }
            // Children are tied in directly: no activation runs until the whole copy is built.
            foreach (var child in st.m_Children)
            {
                var cgo = CloneTree(child.gameObject, map);
                cgo.m_Scene = null;
                cgo.transform.m_Parent = t;
                t.m_Children.Add(cgo.transform);
            }
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            var type = original.GetType();
            var copy = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type));
            CopyFields(original, copy, new Dictionary<Object, Object> { { original, copy } });
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // ---- field copying ----

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Engine stand-in types (UnityEngine.*, TMPro) keep their state in plain fields: all of it is copied.
        private static bool IsEngineType(Type t)
        {
            var ns = t.Namespace ?? "";
            return t.Assembly == typeof(Object).Assembly && (ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro"));
        }

        internal static bool HasAttribute(MemberInfo m, string name)
        {
            return m.GetCustomAttributes(true).Any(a => a.GetType().Name == name || a.GetType().Name == name + "Attribute");
        }

        private static bool SerializableFieldType(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Every struct passes this check, with or without [Serializable], unlike Unity, which
            // serializes a custom struct only when it carries that attribute.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableFieldType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableFieldType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable && !t.IsGenericType;
        }

        // Fields Unity would serialize: public or [SerializeField], not [NonSerialized], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            lock (s_Fields)
                if (s_Fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (engine) { list.Add(f); continue; }
                    if (f.IsInitOnly) continue;
                    if (!f.IsPublic && !HasAttribute(f, "SerializeField")) continue;
                    if (!SerializableFieldType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            lock (s_Fields) s_Fields[type] = result;
            return result;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map, IsEngineType(f.DeclaringType), 0);
                if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
        {
            // A null field value stays null in the copy, unlike Unity, which gives a null field of
            // a plain [Serializable] class a new default instance.
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            if (depth > 8) return engine ? v : Skip;
            var arr = v as Array;
            if (arr != null)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    var e = CopyValue(arr.GetValue(i), map, engine, depth + 1);
                    if (!ReferenceEquals(e, Skip)) na.SetValue(e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v)
                {
                    var e = CopyValue(item, map, engine, depth + 1);
                    nl.Add(ReferenceEquals(e, Skip) ? null : e);
                }
                return nl;
            }
            if (t.IsSerializable && !t.IsGenericType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(t, true);
                foreach (var f in SerializedFields(t))
                {
                    var e = CopyValue(f.GetValue(v), map, engine || IsEngineType(f.DeclaringType), depth + 1);
                    if (!ReferenceEquals(e, Skip)) f.SetValue(copy, e);
                }
                return copy;
            }
            return engine ? v : Skip;
        }

        // ---- types by name ----

        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type FindType(string fullName)
        {
            Type t;
            lock (s_Types)
                if (s_Types.TryGetValue(fullName, out t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                try { t = asm.GetType(fullName, false); }
                catch (Exception) { t = null; }
                if (t != null) break;
            }
            if (t != null) lock (s_Types) s_Types[fullName] = t;
            return t;
        }
    }
}
