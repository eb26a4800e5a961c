// Stand-in for the Unity player loop (no Unity counterpart by this name): the one registry of live objects,
// MonoBehaviour message dispatch by name, the coroutine scheduler, deferred Destroy and the frame loop that the
// host and tests drive (shared contract in COMMON.md). Each frame: Start, FixedUpdate, the physics step (bodies move,
// trigger and collision messages), Update, the navigation agents' walk, coroutines, LateUpdate, end of frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// RunFrame passes this fixed amount to Time.Advance on every frame, unlike Unity, where
        /// deltaTime follows the measured length of each frame.
        /// </summary>
        public static float FrameTime = 1f / 30f;

        public static event Action OnTick;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<Func<bool>> s_BusyChecks = new List<Func<bool>>();
        private static readonly object s_Lock = new object();

        // The thread that runs the frames (the last one to call RunFrame or Reset) counts as the main thread.
        private static int s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;

        internal static bool OnMainThread { get { return System.Threading.Thread.CurrentThread.ManagedThreadId == s_MainThread; } }

        // ---- frame loop ----

        public static void RunFrame()
        {
            s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            Time.Advance(FrameTime);
            PollOperations();

            var behaviours = s_Behaviours.ToArray();
            foreach (var mb in behaviours)
            {
                if (mb.m_Destroyed || mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                var r = CallMessage(mb, "Start", null) as IEnumerator;
                if (r != null && !mb.m_Destroyed) StartCoroutine(mb, r, null);
            }
            behaviours = s_Behaviours.ToArray();
            // FixedUpdate runs exactly once per frame here, and the physics step then uses the
            // frame's deltaTime. Unity's loop may run FixedUpdate zero or several times in a
            // frame, on its own fixedDeltaTime clock.
            foreach (var mb in behaviours)
                if (Updatable(mb)) CallMessage(mb, "FixedUpdate", null);
            Physics.Step(Time.deltaTime);
            foreach (var mb in behaviours)
                if (Updatable(mb)) CallMessage(mb, "Update", null);
            AI.NavMeshAgent.Step(Time.deltaTime);

            RunCoroutines(false);

            var tick = OnTick;
            if (tick != null)
            {
                foreach (Action a in tick.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            foreach (var mb in s_Behaviours.ToArray())
                if (Updatable(mb)) CallMessage(mb, "LateUpdate", null);

            RunCoroutines(true);
            FlushDestroy();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        public static bool RunUntilIdle(int maxFrames = 3000)
        {
            int idle = 0;
            for (int i = 0; i < maxFrames; i++)
            {
                RunFrame();
                if (IsBusy()) idle = 0;
                else if (++idle >= 2) return true;
            }
            return false;
        }

        public static void AddBusyCheck(Func<bool> isBusy)
        {
            lock (s_Lock) s_BusyChecks.Add(isBusy);
        }

        public static bool IsBusy()
        {
            if (s_Operations.Any(o => !o.isDone)) return true;
            if (s_PendingDestroy.Count > 0) return true;
            foreach (var co in s_Coroutines)
            {
                if (co.m_Done || co.m_Loop) continue;
                if (co.m_InvokeName != null) return true;
                if (co.m_Wait is WaitForSeconds && Time.timeScale > 0f) return true;
                if (co.m_Wait is AsyncOperation && !((AsyncOperation)co.m_Wait).isDone) return true;
                if (co.m_Stack.Count > 0 && co.m_Stack.Peek() is WaitForSecondsRealtime) return true;
            }
            Func<bool>[] checks;
            lock (s_Lock) checks = s_BusyChecks.ToArray();
            foreach (var c in checks)
            {
                try { if (c()) return true; }
                catch (Exception e) { Debug.LogException(e); }
            }
            return false;
        }

        public static void Reset()
        {
            s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            foreach (var go in s_Objects.ToArray()) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            foreach (var co in s_Coroutines.ToArray()) co.Stop();
            s_Coroutines.Clear();
            s_Operations.Clear();
            s_PendingDestroy.Clear();
            Physics.ResetWorld();
            AI.NavMeshAgent.Agents.Clear();
            // Seeding with 0 makes the random numbers after every reset follow one sequence, while
            // Unity seeds its generator differently at each launch.
            Random.InitState(0);
            Time.ResetClock();
            SceneManagement.SceneManager.ResetScenes();
            PlayerPrefs.ResetCache();
            Resources.ResetCache();
            Application.ResetState();
            StandInLibraries.Reset();
        }

        private static bool Updatable(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Started && mb.isActiveAndEnabled;
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            go.m_Scene = SceneManagement.SceneManager.ActiveSceneData;
            s_Objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
            else if (c is AI.NavMeshAgent) AI.NavMeshAgent.Agents.Add((AI.NavMeshAgent)c);
            else Physics.Register(c);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return s_Objects.Where(g => !g.m_Destroyed).ToArray();
        }

        internal static Component CreateComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("Cannot add component of type " + type.FullName);
            return (Component)Activator.CreateInstance(type, true);
        }

        private static readonly Dictionary<Type, Type[]> s_Required = new Dictionary<Type, Type[]>();

        internal static Type[] RequiredComponents(Type type)
        {
            Type[] result;
            if (s_Required.TryGetValue(type, out result)) return result;
            var list = new List<Type>();
            foreach (var attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent") continue;
                foreach (var f in attr.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType == typeof(Type) && f.GetValue(attr) != null) list.Add((Type)f.GetValue(attr));
                foreach (var p in attr.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    if (p.PropertyType == typeof(Type) && p.CanRead && p.GetValue(attr) != null) list.Add((Type)p.GetValue(attr));
            }
            result = list.Distinct().Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            s_Required[type] = result;
            return result;
        }

        // ---- messages ----

        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods =
            new Dictionary<(Type, string), MethodInfo>();

        // Engine messages take no parameter (OnApplicationPause/Focus may take their bool); SendMessage, Invoke and
        // StartCoroutine(string) calls may pass one.
        private static readonly HashSet<string> s_EngineMessages = new HashSet<string>
        {
            "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit"
        };

        private static MethodInfo FindMethod(Type type, string name)
        {
            int maxParams = s_EngineMessages.Contains(name) ? 0 : 1;
            var key = (type, name);
            MethodInfo m;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out m)) return m;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= maxParams && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length)
                    .FirstOrDefault();
                if (found != null) { m = found; break; }
            }
            lock (s_Methods) s_Methods[key] = m;
            return m;
        }

        internal static bool HasMessage(MonoBehaviour mb, string name)
        {
            return FindMethod(mb.GetType(), name) != null;
        }

        // Calls a message by name (any visibility, base classes too); exceptions are logged, not thrown.
        internal static object CallMessage(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                    args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Sends a message to every live MonoBehaviour (e.g. OnApplicationQuit).
        public static void Broadcast(string name, object arg = null)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.IsLive) CallMessage(mb, name, arg);
        }

        // ---- lifecycle ----

        internal static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null) { c.m_Awoken = true; return; }
            var mb = b as MonoBehaviour;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (mb != null) CallMessage(mb, "Awake", null);
            }
            if (b.m_Destroyed || !b.m_Enabled || b.m_EnableCalled || !b.gameObject.activeInHierarchy) return;
            b.m_EnableCalled = true;
            if (mb != null) CallMessage(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.ComponentList.ToArray())
                if (!c.m_Destroyed) Awaken(c);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
        }

        // Called while the object still counts as active (SetActive(false)) or right after it stopped (SetParent).
        internal static void Deactivate(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.ComponentList.ToArray()) Disable(c, true);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void DeactivateAfterMove(GameObject go) { Deactivate(go); }

        private static void Disable(Component c, bool stopCoroutines)
        {
            var b = c as Behaviour;
            if (b == null || b.m_Destroyed) return;
            var mb = b as MonoBehaviour;
            if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                if (mb != null) CallMessage(mb, "OnDisable", null);
            }
            if (mb != null && stopCoroutines)
                foreach (var co in mb.m_Coroutines.ToArray())
                    if (co.m_InvokeName == null) co.Stop();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var go = b.gameObject;
            if (go == null || !go.IsLive || !go.activeInHierarchy) return;
            if (b.m_Enabled) Awaken(b);
            else Disable(b, false);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        private static void FlushDestroy()
        {
            var due = s_PendingDestroy.Where(p => p.Value <= Time.time).ToList();
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.IsLive && go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                var parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (c.gameObject != null && c.gameObject.IsLive && c.gameObject.activeInHierarchy) Disable(c, false);
                DestroyComponent(c);
                if (c.gameObject != null) c.gameObject.RemoveComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go.ComponentList.ToArray()) DestroyComponent(c);
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_Awoken && mb.gameObject.IsLive) CallMessage(mb, "OnDestroy", null);
                foreach (var co in mb.m_Coroutines.ToArray()) co.Stop();
            }
            c.m_Destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string invokeName)
        {
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_InvokeName = invokeName };
            co.m_Loop = s_Stepping != null && s_Stepping.m_Owner == owner && SameCall(s_Stepping.m_Root, routine);
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                var owner = co.m_Owner;
                if (owner.m_Destroyed || (co.m_InvokeName == null && !owner.gameObject.activeInHierarchy))
                {
                    co.Stop();
                    continue;
                }
                if (endOfFrame != (co.m_Wait is WaitForEndOfFrame)) continue;
                if (endOfFrame || Ready(co)) Step(co);
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.m_WaitFrame >= Time.frameCount) return false;
            var w = co.m_Wait;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            var other = w as Coroutine;
            if (other != null) return other.m_Done;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            // WaitForFixedUpdate falls through to here, so it resumes with the plain yields after
            // Update. Unity resumes it after the fixed step and its physics instead.
            return true;
        }

        private static Coroutine s_Stepping;

        /// <summary>
        /// The same iterator method with the same arguments (its parameter fields; compiler-made fields start
        /// with '<'): a routine that starts itself this way is an endless loop (e.g. an idle animation timer).
        /// </summary>
        private static bool SameCall(IEnumerator running, IEnumerator started)
        {
            if (running.GetType() != started.GetType()) return false;
            foreach (var f in started.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.Name.StartsWith("<") && !Equals(f.GetValue(running), f.GetValue(started))) return false;
            return true;
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.Stop();
                    return;
                }
                var top = co.m_Stack.Peek();
                bool moved;
                var outer = s_Stepping;
                s_Stepping = co;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Stop();
                    return;
                }
                finally { s_Stepping = outer; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                var cur = top.Current;
                var nested = cur as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = cur;
                co.m_WaitFrame = Time.frameCount;
                var wfs = cur as WaitForSeconds;
                if (wfs != null) co.m_WaitUntil = Time.time + wfs.m_Seconds;
                return;
            }
        }

        // ---- async operations ----

        internal static void TrackOperation(AsyncOperation op)
        {
            s_Operations.Add(op);
        }

        /// <summary>Whether a web request is sent and not yet answered (its answer comes on the next frame).</summary>
        public static bool RequestInFlight()
        {
            return s_Operations.Any(o => o is Networking.UnityWebRequestAsyncOperation && !o.isDone);
        }

        private static void PollOperations()
        {
            foreach (var op in s_Operations.ToArray())
            {
                if (op.isDone) continue;
                try { op.Poll(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            s_Operations.RemoveAll(o => o.isDone);
        }
    }
}
