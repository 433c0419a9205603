// Stand-in for the Unity engine: the player loop that the host and the tests drive.
//
//   PlayerLoop.Step()        advances one frame (Time.deltaTime = PlayerLoop.FrameTime * Time.timeScale, default 1/60 s)
//   PlayerLoop.Run(frames)   steps that many frames, stopping early once Application.Quit() was called
//   PlayerLoop.Reset()       ends the run as on quit (OnDisable, OnDestroy), then forgets every object, coroutine,
//                            pending destroy and scene load, resets the clock, Input, Debug's log list and the
//                            Application flags, re-reads the settings (PlayerPrefs file, resource map); the scene
//                            builder and scene table registered with SceneManager stay
//   PlayerLoop.QuitRequested Application.Quit() was called
//   PlayerLoop.SendApplicationPause(bool)   OnApplicationPause to every live script, as when the app goes to or
//                            comes from the background
//
// Order of a frame (as in Unity): clock, player input (PlayerInput.cs: OnMouseDown/Up messages), Start for behaviours
// that have not started, Update, coroutines (null, WaitForSeconds, yielded Coroutine/AsyncOperation), LateUpdate,
// WaitForEndOfFrame coroutines, due Destroys (OnDisable, OnDestroy), then a pending scene load (SceneManager.cs).
// Awake and OnEnable run at once, when a component becomes active in a scene (AddComponent on an active object,
// Instantiate of an active original, SetActive(true), enabled = true), as in Unity; objects created inactive get Awake
// only when they first become active; while a scene is built (HoldActivation/ReleaseActivation) they wait for it. Message methods are found by reflection (any visibility) and cached per type;
// the loop's own messages are called only in their Unity form (Update(), OnApplicationPause(bool), ...).
// An exception thrown by a message or a coroutine is logged with Debug.LogException; the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const int PhaseNone = 0;
        private const int PhaseUpdate = 2;
        private const int PhaseEndOfFrame = 3;

        // Length of one frame on the unscaled clock.
        public static float FrameTime = 1f / 60f;

        private static List<GameObject> s_objects = new List<GameObject>();
        private static List<Behaviour> s_behaviours = new List<Behaviour>();
        private static List<Coroutine> s_coroutines = new List<Coroutine>();
        private static List<DestroyRequest> s_destroys = new List<DestroyRequest>();
        private static List<Component> s_held;
        private static int s_phase;

        internal static int frameCount;
        internal static float time;
        internal static float deltaTime;
        internal static float unscaledTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;

        private struct DestroyRequest
        {
            public Object target;
            public float due;
        }

        public static bool QuitRequested { get; internal set; }

        public static bool InFrame
        {
            get { return s_phase != PhaseNone; }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            frameCount++;
            unscaledDeltaTime = FrameTime;
            unscaledTime += FrameTime;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
            try
            {
                s_phase = PhaseUpdate;
                PlayerInput.BeginFrame();

                foreach (Behaviour b in s_behaviours.ToArray())
                {
                    if (!b.m_started && b.isActiveAndEnabled)
                    {
                        b.m_started = true;
                        object result = CallMessage(b, "Start", null);
                        if (result is IEnumerator && b is MonoBehaviour)
                        {
                            StartCoroutine((MonoBehaviour) b, (IEnumerator) result);
                        }
                    }
                }

                CallOnStarted("Update");
                RunCoroutines();
                CallOnStarted("LateUpdate");

                s_phase = PhaseEndOfFrame;
                RunCoroutines();
                RunDestroys();
                SceneManager.ProcessPendingLoad();
                RunDestroys();
                s_objects.RemoveAll(go => go.m_destroyed);
            }
            finally
            {
                s_phase = PhaseNone;
            }
        }

        public static void Reset()
        {
            // The run ends as on quit: every awoken script that is not destroyed gets OnDisable and OnDestroy (scene
            // contexts dispose their containers), so a start in the same process begins clean.
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (!b.m_destroyed && b.m_gameObject != null && !b.m_gameObject.m_destroyed)
                {
                    CallOnDisable(b);
                    CallMessage(b, "OnDestroy", null);
                }
            }
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects = new List<GameObject>();
            s_behaviours = new List<Behaviour>();
            s_coroutines = new List<Coroutine>();
            s_destroys = new List<DestroyRequest>();
            s_held = null;
            s_phase = PhaseNone;
            QuitRequested = false;
            frameCount = 0;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            PlayerInput.Reset();
            Debug.ResetLog();
            Application.ResetState();
            SceneManager.ResetState();
            Resources.ResetCache();
            PlayerPrefs.Reload();
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
        }

        public static void SendApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        // Calls the message on every live MonoBehaviour of the scene (not only the enabled ones, as Unity does).
        internal static void Broadcast(string message, object arg)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b is MonoBehaviour && IsAliveAndLive(b))
                {
                    CallMessage(b, message, arg);
                }
            }
        }

        private static void CallOnStarted(string message)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed)
                {
                    CallMessage(b, message, null);
                }
            }
        }

        private static bool IsAliveAndLive(Component c)
        {
            return !c.m_destroyed && c.m_gameObject != null && c.m_gameObject.IsLive;
        }

        internal static object CallMessage(Component c, string message, object arg)
        {
            MethodInfo m = MessageCache.Find(c.GetType(), message, arg);
            if (m == null || m.GetParameters().Length != (arg == null ? 0 : 1))
            {
                return null;
            }
            return MessageCache.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        // ---- scene objects ----

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        // Live and inactive objects of the scene(s), templates and destroyed ones left out.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && !go.IsTemplate)
                {
                    yield return go;
                }
            }
        }

        internal static List<GameObject> RootObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.m_parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        internal static int RootIndex(GameObject go)
        {
            return RootObjects().IndexOf(go);
        }

        // ---- lifecycle ----

        // Unity runs a scene's context (its container and injection) before the Awake of the scene's other objects:
        // between HoldActivation and ReleaseActivation (the host builds a scene, its context installs and injects),
        // the Awake/OnEnable of objects that become live wait, then run in the order they became live.
        public static void HoldActivation()
        {
            if (s_held == null)
            {
                s_held = new List<Component>();
            }
        }

        public static void ReleaseActivation()
        {
            List<Component> held = s_held;
            s_held = null;
            foreach (Component c in held ?? new List<Component>())
            {
                if (IsAliveAndLive(c))
                {
                    Activate(c);
                }
            }
        }

        // The component's object became live (or the behaviour was enabled): Awake once, then OnEnable if enabled.
        internal static void Activate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            if (s_held != null)
            {
                if (!s_held.Contains(c))
                {
                    s_held.Add(c);
                }
                return;
            }
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                s_behaviours.Add(b);
                CallMessage(b, "Awake", null);
                if (!IsAliveAndLive(b))
                {
                    return;
                }
            }
            if (b.enabled && !b.m_enableCalled)
            {
                b.m_enableCalled = true;
                CallMessage(b, "OnEnable", null);
            }
        }

        // The component's object stopped being live: OnDisable, and its coroutines stop.
        internal static void Deactivate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            CallOnDisable(b);
            if (b is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour) b, co => true);
            }
        }

        internal static void CallOnDisable(Behaviour b)
        {
            if (b.m_enableCalled)
            {
                b.m_enableCalled = false;
                CallMessage(b, "OnDisable", null);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_destroyScheduled && delay <= 0f)
                {
                    return;
                }
                if (delay <= 0f)
                {
                    go.m_destroyScheduled = true;
                }
            }
            s_destroys.Add(new DestroyRequest { target = obj, due = time + Math.Max(0f, delay) });
        }

        private static void RunDestroys()
        {
            for (int guard = 0; guard < 100 && s_destroys.Count > 0; guard++)
            {
                var due = new List<Object>();
                s_destroys.RemoveAll(r =>
                {
                    if (r.due <= time)
                    {
                        due.Add(r.target);
                        return true;
                    }
                    return false;
                });
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> subtree = go.Subtree();
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        if (c is Behaviour)
                        {
                            Deactivate(c);
                        }
                    }
                }
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        FinishComponent(c);
                    }
                    g.m_destroyed = true;
                }
                Transform t = go.transform;
                if (t.m_parent != null)
                {
                    t.m_parent.m_children.Remove(t);
                    t.m_parent = null;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Deactivate(comp);
                FinishComponent(comp);
                if (comp.m_gameObject != null)
                {
                    comp.m_gameObject.m_components.Remove(comp);
                }
                return;
            }
            if (obj is ScriptableObject)
            {
                ScriptableObject.CallMessage((ScriptableObject) obj, "OnDisable");
                ScriptableObject.CallMessage((ScriptableObject) obj, "OnDestroy");
            }
            obj.m_destroyed = true;
        }

        private static void FinishComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_awoken)
            {
                CallMessage(b, "OnDestroy", null);
                s_behaviours.Remove(b);
            }
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour) c, co => true);
            }
            c.m_destroyed = true;
        }

        // ---- coroutines ----

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!IsAliveAndLive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && ReferenceEquals(co.m_owner, owner) && match(co))
                {
                    Finish(co);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_stack.Clear();
            s_coroutines.Remove(co);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                if (!IsAliveAndLive(co.m_owner))
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co))
                {
                    Advance(co);
                }
            }
        }

        private static bool IsReady(Coroutine co)
        {
            object wait = co.m_wait;
            bool laterFrame = frameCount > co.m_yieldFrame;
            if (wait is WaitForEndOfFrame)
            {
                return s_phase == PhaseEndOfFrame && (laterFrame || co.m_yieldPhase < PhaseEndOfFrame);
            }
            if (s_phase != PhaseUpdate)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return laterFrame && time >= co.m_resumeTime;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine) wait).m_done;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation) wait).isDone;
            }
            return laterFrame;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_owner);
                    Finish(co);
                    return;
                }
                if (co.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_wait = yielded;
                co.m_yieldFrame = frameCount;
                co.m_yieldPhase = s_phase;
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    co.m_resumeTime = time + seconds.m_Seconds;
                }
                return;
            }
        }
    }

    // Finds message methods by name (any visibility, declared on the script's own classes) and caches them per type.
    internal static class MessageCache
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // The method with no parameter, or with one parameter that accepts arg (preferred when arg is given).
        internal static MethodInfo Find(Type type, string name, object arg)
        {
            MethodInfo[] candidates = Candidates(type, name);
            MethodInfo noArg = null;
            MethodInfo oneArg = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (noArg == null)
                    {
                        noArg = m;
                    }
                }
                else if (oneArg == null && (arg == null ? !ps[0].ParameterType.IsValueType || arg == null : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    oneArg = m;
                }
            }
            if (arg != null)
            {
                return oneArg ?? noArg;
            }
            return noArg ?? oneArg;
        }

        private static MethodInfo[] Candidates(Type type, string name)
        {
            lock (s_cache)
            {
                Dictionary<string, MethodInfo[]> byName;
                if (!s_cache.TryGetValue(type, out byName))
                {
                    byName = new Dictionary<string, MethodInfo[]>();
                    s_cache[type] = byName;
                }
                MethodInfo[] found;
                if (!byName.TryGetValue(name, out found))
                {
                    var list = new List<MethodInfo>();
                    for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                            {
                                list.Add(m);
                            }
                        }
                    }
                    found = list.ToArray();
                    byName[name] = found;
                }
                return found;
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (args != null && args[0] == null && m.GetParameters()[0].ParameterType.IsValueType)
                {
                    args[0] = Activator.CreateInstance(m.GetParameters()[0].ParameterType);
                }
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }
    }
}
