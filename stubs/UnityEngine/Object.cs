// Stand-in for UnityEngine.Object (Unity engine, UnityEngine.CoreModule). Not Unity's code:
// a plain C# stand-in written from how the game calls it.
// Instantiate clones a GameObject with its children and components; references inside the clone
// that point into the original hierarchy are remapped to the cloned parts. Destroy is carried out
// at the end of the current frame, as in Unity; a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return IsNull(this);
            Object o = other as Object;
            if (ReferenceEquals(o, null))
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Destroys the object at the end of the current frame (a GameObject with its children and components).
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
                return;
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c)
                go = c.gameObject;
            if (IsNull(go))
                return;
            // The root is marked even when target sits under a parent, whereas Unity logs a
            // warning that DontDestroyOnLoad only works for root GameObjects or components on root
            // GameObjects.
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (ReferenceEquals(srcGo, null) && original is Component comp)
                srcGo = comp.gameObject;
            // Unity's Instantiate can also clone other Objects, such as a ScriptableObject or a
            // material; this stub throws for anything that is neither a GameObject nor a
            // Component.
            if (ReferenceEquals(srcGo, null))
                throw new ArgumentException("Instantiate: only GameObjects and components can be cloned here.");

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (Engine.SuspendLifecycle())
            {
                clone = CloneTree(srcGo, null, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component src && !(src is Transform))
                        CopyFields(src, pair.Value, map, 0);
                }
                clone.transform.position = position;
                clone.transform.localRotation = rotation;
            }
            Engine.Refresh(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform;
            if (st is RectTransform)
                dst.ReplaceTransformWithRect();
            Transform dt = dst.transform;
            map[st] = dt;
            if (parent != null)
                dt.SetParentInternal(parent);
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.localRotation = st.localRotation;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = nc;
                dst.AttachComponent(nc);
                if (c is Behaviour b)
                    ((Behaviour)nc).m_Enabled = b.m_Enabled;
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.gameObject, dt, map);
            return dst;
        }

        // Copies what Unity serialises: public fields and [SerializeField] ones, not [NonSerialized],
        // references into the cloned hierarchy remapped, serialisable plain objects and lists copied by value.
        // The stand-ins' own components copy all their state.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    break;
                bool stubType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!stubType && !IsSerializedField(f))
                        continue;
                    object v = f.GetValue(src);
                    f.SetValue(dst, CloneValue(v, f.FieldType, map, depth, stubType));
                }
            }
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                return false;
            return true;
        }

        static object CloneValue(object v, Type declared, Dictionary<object, object> map, int depth, bool stubType)
        {
            if (v == null)
                return null;
            if (v is Object uo)
            {
                object mapped;
                if (map.TryGetValue(uo, out mapped))
                    return mapped;
                return uo;
            }
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is decimal)
                return v;
            if (v is UnityEngine.Events.UnityEvent)
                return Activator.CreateInstance(vt, true); // listeners added at run time are not cloned
            if (stubType && !(v is IList))
                return v;
            if (depth > 10)
                return null;
            if (vt.IsArray)
            {
                Array a = (Array)v;
                Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    na.SetValue(CloneValue(a.GetValue(i), vt.GetElementType(), map, depth + 1, stubType), i);
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList nl = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object e in l)
                    nl.Add(CloneValue(e, et, map, depth + 1, stubType));
                return nl;
            }
            if (vt.IsValueType)
            {
                if (vt.Assembly == typeof(Object).Assembly)
                    return v;
                // A struct without [Serializable] is copied whole into the clone here, whereas
                // Unity does not serialise it and the clone keeps the value its new instance was
                // created with.
                if (!vt.IsDefined(typeof(SerializableAttribute), false))
                    return v;
                object boxed = Activator.CreateInstance(vt);
                CopyPlain(v, boxed, map, depth);
                return boxed;
            }
            // A value Unity does not serialise (a class without [Serializable], a dictionary or a
            // delegate) falls through, so the clone shares the original's reference, whereas in
            // Unity such a field keeps the value the new instance was created with.
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                object n = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true)
                    : RuntimeHelpers.GetUninitializedObject(vt);
                CopyPlain(v, n, map, depth);
                return n;
            }
            // Unity would not serialise it: the clone keeps the reference.
            return v;
        }

        static void CopyPlain(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f))
                        continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, depth + 1, false));
                }
            }
        }
    }
}
