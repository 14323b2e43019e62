// Stand-in for UnityEngine.GameObject (Unity engine). Not Unity's code: a plain C# stand-in.
// Keeps the hierarchy (through its Transform), the active flags and the components; lookups skip
// objects that are inactive in the hierarchy unless includeInactive is asked for, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = false;
            foreach (Type t in components)
                if (t == typeof(RectTransform) || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t))
                    rect = true;
            m_Transform = rect ? new RectTransform() : new Transform();
            AttachComponent(m_Transform);
            Engine.Register(this);
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform))
                    AddComponent(t);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf)
                        return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb)
                Engine.AddBehaviour(mb);
        }

        // UI components need a RectTransform: the plain Transform is replaced by one that takes its place
        // in the hierarchy, and the old one counts as destroyed, as in Unity.
        internal void ReplaceTransformWithRect()
        {
            if (m_Transform is RectTransform)
                return;
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.TakeOver(old);
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                ReplaceTransformWithRect();
                return m_Transform;
            }
            if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(componentType))
                ReplaceTransformWithRect();
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            Engine.Refresh(this);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed)
                    return t;
            return default(T);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, false);
            return found.ToArray();
        }

        // Depth first, this object first, as Unity does.
        void Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (m_Destroyed || (!includeInactive && !activeInHierarchy))
                return;
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    found.Add(t);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.Collect(found, includeInactive, firstOnly);
                if (firstOnly && found.Count > 0)
                    return;
            }
        }

        // Finds an active GameObject by name.
        public static GameObject Find(string name)
        {
            // Only a whole name matches: a path such as "Parent/Child" finds nothing unless some
            // object has that exact name, whereas Unity's GameObject.Find walks the hierarchy like
            // a path when the name contains a slash.
            foreach (GameObject go in Engine.AllGameObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }
}
