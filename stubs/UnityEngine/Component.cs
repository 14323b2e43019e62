// Stand-in for UnityEngine.Component, Transform, RectTransform, Behaviour and MonoBehaviour (Unity engine).
// Not Unity's code: a plain C# stand-in. The lifecycle messages (Awake, OnEnable, Start, Update,
// FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit) are called by name by the stand-in Engine loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return m_GameObject.TryGetComponent<T>(out component);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    // Parent/children, positions and scales are stored; rotation is only kept, nothing is drawn.
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        internal Quaternion localRotation = Quaternion.identity;
        Vector3 m_LocalEulerAngles;

        internal void TakeOver(Transform old)
        {
            m_Parent = old.m_Parent;
            if (m_Parent != null)
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
            m_Children.AddRange(old.m_Children);
            foreach (Transform c in m_Children)
                c.m_Parent = this;
            m_LocalPosition = old.m_LocalPosition;
            m_LocalScale = old.m_LocalScale;
            localRotation = old.localRotation;
            m_LocalEulerAngles = old.m_LocalEulerAngles;
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 lossy = lossyScale;
            SetParentInternal(parent);
            if (worldPositionStays)
            {
                position = world;
                // World position and scale are kept across the reparent, but rotation is not,
                // which Unity's SetParent with worldPositionStays also preserves.
                Vector3 ps = m_Parent != null ? m_Parent.lossyScale : new Vector3(1f, 1f, 1f);
                m_LocalScale = new Vector3(Div(lossy.x, ps.x), Div(lossy.y, ps.y), Div(lossy.z, ps.z));
            }
            Engine.Refresh(gameObject);
        }

        internal void SetParentInternal(Transform parent)
        {
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null)
                parent.m_Children.Add(this);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform p = m_Parent; p != null; p = p.m_Parent)
                    s = new Vector3(s.x * p.m_LocalScale.x, s.y * p.m_LocalScale.y, s.z * p.m_LocalScale.z);
                return s;
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // World position: the parents' positions and scales applied (no rotation is drawn here).
        public Vector3 position
        {
            get
            {
                if (m_Parent == null)
                    return m_LocalPosition;
                Vector3 pp = m_Parent.position;
                Vector3 ps = m_Parent.lossyScale;
                return new Vector3(pp.x + m_LocalPosition.x * ps.x, pp.y + m_LocalPosition.y * ps.y, pp.z + m_LocalPosition.z * ps.z);
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 pp = m_Parent.position;
                Vector3 ps = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(xAngle, yAngle, zAngle, Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            // Only adds each angle to the kept Euler angles, wrapped with % 360 (350 plus 20 gives
            // 10), ignores relativeTo and leaves localRotation unchanged; Unity's Rotate turns the
            // transform's actual rotation, in self or world space as asked.
            m_LocalEulerAngles = new Vector3((m_LocalEulerAngles.x + xAngle) % 360f, (m_LocalEulerAngles.y + yAngle) % 360f, (m_LocalEulerAngles.z + zAngle) % 360f);
        }
    }

    /// <summary>
    /// Adds nothing to Transform here, so it keeps no anchors, pivot, size or rect, unlike Unity's
    /// RectTransform.
    /// </summary>
    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_GameObject != null)
                    Engine.Refresh(m_GameObject);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // lifecycle state kept by the Engine
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal Engine.Messages m_Messages;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, null, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null, null);
        }
    }

    public class YieldInstruction
    {
    }

    // Handle of a running coroutine; `yield return` one to wait until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal double m_ResumeAt;
        internal long m_LastFrame;
        internal Coroutine m_WaitFor;
        internal AsyncOperation m_WaitOp;
    }

    // Suspends a coroutine for the given seconds of game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone;
        // Blocks until the operation is done (the network runs in real time, the frames in game time).
        internal Action m_Wait;

        public bool isDone
        {
            // With no completion check set, an operation counts as done at once; Unity's
            // AsyncOperation reports done only once its work has finished.
            get { return m_IsDone == null || m_IsDone(); }
        }
    }
}
