// STAND-IN ONLY, no Unity API: the engine loop that the host and the tests drive, in place of
// Unity's player loop. It advances simulated time in frames without sleeping: Start for behaviours
// not started yet, FixedUpdate every Time.fixedDeltaTime of game time, then Update, then the
// coroutines; destroyed objects are removed and a requested scene is loaded at the end of the frame.
// A frame lasts 1/Application.targetFrameRate seconds when the game sets a frame rate, else one
// fixed step. A coroutine waiting on a web request resumes in the frame after the one that sent it:
// the loop waits for the request (up to its timeout) since game time runs faster than the network.
// Exceptions thrown by game code are logged and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the simulated world for the host and tests in static lists and drives it from Step,
    /// which in turn loads any pending scene, runs Start, fixed steps, Update and the coroutines,
    /// drains queued destroys, and handles a quit request. AddBehaviour finds each behaviour's
    /// lifecycle methods through Messages.For and files it under the lists whose messages it has.
    /// Each list's array copy is cleared whenever the list changes, so behaviours added or removed
    /// during a pass are seen from the next pass on. Refresh turns active and enabled changes into
    /// Awake, OnEnable and OnDisable calls, and it sends nothing while SuspendLifecycle is held.
    /// Destroy requests wait in a queue until ProcessDestroys hands them to DestroyNow. Each
    /// coroutine keeps a stack of enumerators, so a yielded enumerator runs nested inside the one
    /// that yielded it.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_FixedUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_ToStart = new List<MonoBehaviour>();
        static MonoBehaviour[] s_UpdaterSnapshot;
        static MonoBehaviour[] s_FixedSnapshot;
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static MonoBehaviour[] s_BehaviourSnapshot;
        static int s_Suspended;
        static SceneManager.SceneEntry s_PendingScene;
        static SceneManager.SceneEntry s_ActiveScene;
        static bool s_QuitRequested;
        static bool s_HasQuit;
        static long s_FrameCount;
        internal static double s_Time;
        internal static double s_FixedTime;

        // Exceptions thrown by game code during the loop (also written to the console).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // True once Application.Quit has been handled (OnApplicationQuit sent); Run stops then.
        public static bool HasQuit
        {
            get { return s_HasQuit; }
        }

        public static long FrameCount
        {
            get { return s_FrameCount; }
        }

        public static string ActiveSceneName
        {
            get { return s_ActiveScene != null ? s_ActiveScene.name : null; }
        }

        public static int ActiveSceneIndex
        {
            get { return s_ActiveScene != null ? s_ActiveScene.buildIndex : -1; }
        }

        public static float FrameTime
        {
            get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : Time.fixedDeltaTime; }
        }

        // Runs frames until the given seconds of game time have passed or the game has quit.
        public static void Run(float seconds)
        {
            double end = s_Time + seconds;
            while (!s_HasQuit && s_Time < end - 1e-7)
                Step();
        }

        // One frame.
        public static void Step()
        {
            if (s_HasQuit)
                return;
            LoadPendingScene();

            float dt = FrameTime;
            s_Time += dt;
            s_FrameCount++;
            Time.s_DeltaTime = dt;

            RunStarts();

            float fdt = Time.fixedDeltaTime;
            // Unlike Unity, which uses Time.maximumDeltaTime to limit the fixed steps caught up in
            // one frame, this loop has no such limit. For example, with targetFrameRate 2 and
            // fixedDeltaTime 0.02, each 0.5 second frame runs 25 FixedUpdate passes.
            while (s_FixedTime + fdt <= s_Time + 1e-7)
            {
                s_FixedTime += fdt;
                Time.s_InFixedStep = true;
                if (s_FixedSnapshot == null)
                    s_FixedSnapshot = s_FixedUpdaters.ToArray();
                foreach (MonoBehaviour mb in s_FixedSnapshot)
                    if (mb.m_OnEnableCalled && !mb.m_Destroyed)
                        Call(mb.m_Messages.fixedUpdate);
                Time.s_InFixedStep = false;
                ProcessDestroys();
            }

            if (s_UpdaterSnapshot == null)
                s_UpdaterSnapshot = s_Updaters.ToArray();
            foreach (MonoBehaviour mb in s_UpdaterSnapshot)
                if (mb.m_OnEnableCalled && !mb.m_Destroyed)
                    Call(mb.m_Messages.update);

            TickCoroutines();
            ProcessDestroys();

            if (s_QuitRequested)
            {
                foreach (MonoBehaviour mb in Snapshot())
                    if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy && mb.m_Messages.onApplicationQuit != null)
                        Call(mb.m_Messages.onApplicationQuit);
                s_HasQuit = true;
                return;
            }
            LoadPendingScene();
        }

        // Forgets every object, coroutine and the time, for a fresh start (tests). The scene table is kept.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Updaters.Clear();
            s_FixedUpdaters.Clear();
            s_ToStart.Clear();
            s_BehaviourSnapshot = null;
            s_UpdaterSnapshot = null;
            s_FixedSnapshot = null;
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_Suspended = 0;
            s_PendingScene = null;
            s_ActiveScene = null;
            s_QuitRequested = false;
            s_HasQuit = false;
            s_FrameCount = 0;
            s_Time = 0;
            s_FixedTime = 0;
            Time.s_DeltaTime = 0f;
            Time.s_InFixedStep = false;
            Time.fixedDeltaTime = 0.02f;
            Application.targetFrameRate = -1;
            Exceptions.Clear();
            UnityEngine.InputSystem.Keyboard.current.ReleaseAll();
        }

        // Seeds UnityEngine.Random, for repeatable runs.
        public static void SetRandomSeed(int seed)
        {
            Random.s_Rng = new System.Random(seed);
        }

        #region objects

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            mb.m_Messages = Messages.For(mb);
            s_Behaviours.Add(mb);
            s_BehaviourSnapshot = null;
            if (mb.m_Messages.update != null)
            {
                s_Updaters.Add(mb);
                s_UpdaterSnapshot = null;
            }
            if (mb.m_Messages.fixedUpdate != null)
            {
                s_FixedUpdaters.Add(mb);
                s_FixedSnapshot = null;
            }
            if (mb.m_Messages.start != null)
                s_ToStart.Add(mb);
            else
                mb.m_Started = true;
        }

        internal static List<GameObject> AllGameObjects()
        {
            return new List<GameObject>(s_Objects);
        }

        static MonoBehaviour[] Snapshot()
        {
            if (s_BehaviourSnapshot == null)
                s_BehaviourSnapshot = s_Behaviours.ToArray();
            return s_BehaviourSnapshot;
        }

        sealed class Suspension : IDisposable
        {
            public void Dispose()
            {
                s_Suspended--;
            }
        }

        // While suspended (a scene being built, a clone being made) no lifecycle message is sent.
        internal static IDisposable SuspendLifecycle()
        {
            s_Suspended++;
            return new Suspension();
        }

        // Brings the behaviours of go and its children in line with their active/enabled state:
        // Awake when first active, OnEnable/OnDisable on changes; coroutines stop when the object goes inactive.
        internal static void Refresh(GameObject go)
        {
            if (s_Suspended > 0 || go.m_Destroyed)
                return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                    continue;
                if (active && !mb.m_Awoken && go.activeInHierarchy)
                {
                    mb.m_Awoken = true;
                    Call(mb.m_Messages.awake);
                }
                bool shouldEnable = go.activeInHierarchy && mb.m_Enabled && !mb.m_Destroyed;
                if (shouldEnable && !mb.m_OnEnableCalled && mb.m_Awoken)
                {
                    mb.m_OnEnableCalled = true;
                    Call(mb.m_Messages.onEnable);
                }
                else if (!shouldEnable && mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb.m_Messages.onDisable);
                }
                if (!go.activeInHierarchy)
                    StopCoroutines(mb, null, null);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Refresh(child.gameObject);
        }

        // Start, once, for each behaviour enabled and not started yet.
        static void RunStarts()
        {
            bool any = false;
            for (int i = 0; i < s_ToStart.Count; i++)
            {
                MonoBehaviour mb = s_ToStart[i];
                if (!mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    any = true;
                    Call(mb.m_Messages.start);
                }
            }
            if (any)
                s_ToStart.RemoveAll(mb => mb.m_Started || mb.m_Destroyed);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
                s_PendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object obj = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            Call(mb.m_Messages.onDisable);
                        }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        RemoveComponent(c);
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                go.transform.SetParentInternal(null);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform is silently ignored here and returns without any message,
                // whereas Unity also refuses it but logs an error telling you to destroy the
                // GameObject instead.
                if (comp is Transform)
                    return;
                if (comp is MonoBehaviour mb && mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb.m_Messages.onDisable);
                }
                RemoveComponent(comp);
                if (comp.m_GameObject != null)
                    comp.m_GameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, null, null);
                if (mb.m_Awoken)
                    Call(mb.m_Messages.onDestroy);
                s_Behaviours.Remove(mb);
                s_BehaviourSnapshot = null;
                if (s_Updaters.Remove(mb))
                    s_UpdaterSnapshot = null;
                if (s_FixedUpdaters.Remove(mb))
                    s_FixedSnapshot = null;
            }
            c.m_Destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children)
                Collect(child.gameObject, all);
        }

        #endregion

        #region scenes and quit

        internal static void RequestScene(SceneManager.SceneEntry entry)
        {
            s_PendingScene = entry;
        }

        // Destroys every object but those kept by DontDestroyOnLoad, then builds the scene with its builder
        // (no lifecycle message while it builds) and wakes what it built.
        static void LoadPendingScene()
        {
            if (s_PendingScene == null)
                return;
            SceneManager.SceneEntry entry = s_PendingScene;
            s_PendingScene = null;
            ProcessDestroys();
            foreach (GameObject go in AllGameObjects())
                if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                    DestroyNow(go);
            s_ActiveScene = entry;
            using (SuspendLifecycle())
            {
                try
                {
                    entry.builder();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            foreach (GameObject go in AllGameObjects())
                if (go.transform.m_Parent == null)
                    Refresh(go);
        }

        internal static void RequestQuit()
        {
            s_QuitRequested = true;
        }

        #endregion

        #region coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine handle)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner != owner && !ReferenceEquals(co.m_Owner, owner))
                    continue;
                if (routine != null && co.m_Routine != routine)
                    continue;
                if (handle != null && co != handle)
                    continue;
                co.m_Done = true;
            }
        }

        // Runs the coroutine until its next yield.
        static void Advance(Coroutine co)
        {
            co.m_LastFrame = s_FrameCount;
            co.m_ResumeAt = 0;
            co.m_WaitFor = null;
            co.m_WaitOp = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done)
                    return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                        co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    if (other.m_Done)
                        continue;
                    co.m_WaitFor = other;
                    return;
                }
                if (y is AsyncOperation op)
                {
                    if (op.isDone)
                        continue;
                    co.m_WaitOp = op;
                    return;
                }
                if (y is WaitForSeconds w)
                {
                    co.m_ResumeAt = s_Time + w.m_Seconds;
                    return;
                }
                // null or anything else: resume next frame
                return;
            }
        }

        static void TickCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_LastFrame == s_FrameCount)
                    continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (co.m_WaitFor != null && !co.m_WaitFor.m_Done)
                    continue;
                if (co.m_WaitOp != null && !co.m_WaitOp.isDone)
                {
                    if (co.m_WaitOp.m_Wait == null)
                        continue;
                    co.m_WaitOp.m_Wait();
                }
                if (co.m_ResumeAt > s_Time + 1e-7)
                    continue;
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        #endregion

        #region messages

        static void Call(Action a)
        {
            if (a == null)
                return;
            try
            {
                a();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Exceptions.Add(e);
            Console.Error.WriteLine(e.ToString());
        }

        // The game's lifecycle methods, found by name (any access, declared on the class or a base class), bound to one behaviour.
        internal sealed class Messages
        {
            public Action awake, onEnable, start, update, fixedUpdate, onDisable, onDestroy, onApplicationQuit;

            static readonly Dictionary<Type, MethodInfo[]> s_Cache = new Dictionary<Type, MethodInfo[]>();
            static readonly string[] s_Names = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };

            internal static Messages For(MonoBehaviour mb)
            {
                MethodInfo[] methods;
                Type type = mb.GetType();
                if (!s_Cache.TryGetValue(type, out methods))
                {
                    methods = new MethodInfo[s_Names.Length];
                    for (int i = 0; i < s_Names.Length; i++)
                        methods[i] = Find(type, s_Names[i]);
                    s_Cache[type] = methods;
                }
                Messages m = new Messages();
                m.awake = Bind(mb, methods[0]);
                m.onEnable = Bind(mb, methods[1]);
                m.start = Bind(mb, methods[2]);
                m.update = Bind(mb, methods[3]);
                m.fixedUpdate = Bind(mb, methods[4]);
                m.onDisable = Bind(mb, methods[5]);
                m.onDestroy = Bind(mb, methods[6]);
                m.onApplicationQuit = Bind(mb, methods[7]);
                return m;
            }

            static MethodInfo Find(Type type, string name)
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition)
                            return mi;
                }
                return null;
            }

            static Action Bind(MonoBehaviour mb, MethodInfo mi)
            {
                if (mi == null)
                    return null;
                if (mi.ReturnType == typeof(void))
                    return (Action)Delegate.CreateDelegate(typeof(Action), mb, mi);
                if (typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
                {
                    Func<IEnumerator> f = (Func<IEnumerator>)Delegate.CreateDelegate(typeof(Func<IEnumerator>), mb, mi);
                    return () =>
                    {
                        IEnumerator e = f();
                        if (e != null)
                            StartCoroutine(mb, e);
                    };
                }
                return () => mi.Invoke(mb, null);
            }
        }

        #endregion
    }
}
