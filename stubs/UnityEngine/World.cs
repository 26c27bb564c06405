// Stand-in for the Unity engine's player loop (UnityEngine): the objects of the running scene, the
// lifecycle calls in Unity's order, Invoke timers, coroutines, end-of-frame destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class World
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<GameObject> deferred = new List<GameObject>();
        internal static int deferring;
        internal static bool inFrame;
        internal static string pendingScene;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public MonoBehaviour owner; public float due; public string method; public Action action; public float repeat; }

        internal static void Reset()
        {
            // The previous run ends as a quitting player's does: its objects get OnDisable and OnDestroy.
            foreach (GameObject go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (GameObject go in gameObjects.ToArray()) go.destroyed = true;
            foreach (GameObject go in gameObjects) foreach (Component c in go.components) c.destroyed = true;
            gameObjects.Clear(); pendingDestroy.Clear(); deferred.Clear(); timers.Clear(); coroutines.Clear();
            deferring = 0; inFrame = false; pendingScene = null;
        }

        internal static IEnumerable<GameObject> LiveObjects() { return gameObjects.Where(g => g.IsLive).ToList(); }
        internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in gameObjects.ToList())
            {
                if (go.destroyed || go.InPrefab || !includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        // ---- messages ----
        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name + args)] = m;
        }

        internal static bool Has(Component target, string name) { return Find(target.GetType(), name, 0) != null; }

        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args?.Length ?? 0);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && name == "Start" && target is MonoBehaviour mb) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- lifecycle ----
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabledValue && !c.enabledCalled && !c.destroyed && c.gameObject.IsLive)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (go.IsLive && !c.destroyed) Wake(c);
            foreach (Transform child in go.transform.Children.ToArray())
                if (child.gameObject.IsLive) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Disable(c);
            foreach (Transform child in go.transform.Children.ToArray()) Deactivate(child.gameObject);
            coroutines.RemoveAll(co => co.owner.gameObject == go);
        }

        static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform reaches the last branch and is only flagged destroyed, with no error and
            // its GameObject left in place. Unity instead refuses to destroy a Transform and logs
            // an error.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.Children.Remove(go.transform);
                gameObjects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            timers.RemoveAll(t => t.owner == (object)c);
            coroutines.RemoveAll(co => co.owner == (object)c);
        }

        /// <summary>Objects made inside <paramref name="build"/> wake together once it is done, as a loaded scene does.</summary>
        internal static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            if (deferring > 0) return;
            List<GameObject> made = deferred.ToList();
            deferred.Clear();
            foreach (GameObject go in made) go.building = false;
            foreach (GameObject go in made)
                if (go.IsLive && (go.transform.parent == null || !made.Contains(go.transform.parent.gameObject))) Activate(go);
        }

        // ---- timers and coroutines ----
        internal static void AddTimer(MonoBehaviour owner, float due, string method, float repeat)
        {
            timers.Add(new Timer { owner = owner, due = due, method = method, repeat = repeat });
        }
        internal static void AddTimer(MonoBehaviour owner, float due, Action action)
        {
            timers.Add(new Timer { owner = owner, due = due, action = action });
        }
        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine, stepped = Time.frameCount };
            if (routine == null) { co.done = true; return co; }
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.wait = y;
            co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : y is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.seconds : 0f;
            if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.resumeAt;
            if (y is Coroutine c) return c.done;
            if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
            return co.stepped < Time.frameCount;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.owner && Ready(co, endOfFrame)) { co.stepped = Time.frameCount; Advance(co); }
            coroutines.RemoveAll(co => !co.owner);
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
            {
                if (t.due > Time.time || !timers.Contains(t)) continue;
                if (t.owner is object && !t.owner) { timers.Remove(t); continue; }
                if (t.repeat > 0f) t.due += t.repeat; else timers.Remove(t);
                if (t.action != null) t.action();
                else
                {
                    Call(t.owner, t.method);
                }
            }
        }

        // ---- the frame ----
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in gameObjects.ToList())
                if (go.IsLive) foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.enabledValue && mb.awoken && !mb.destroyed) list.Add(mb);
            return list;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb && mb.enabledValue && mb.gameObject.IsLive && mb.started) Call(mb, message);
        }

        internal static void Step(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                List<MonoBehaviour> starting;
                while ((starting = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                    foreach (MonoBehaviour mb in starting)
                        if (mb && mb.enabledValue && mb.gameObject.IsLive && !mb.started) { mb.started = true; Call(mb, "Start"); }
                Time.fixedAccumulator += Time.deltaTime;
                while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    Time.fixedAccumulator -= Time.fixedDeltaTime;
                    Each("FixedUpdate");
                    Physics.StepTriggers();
                }
                Each("Update");
                RunTimers();
                RunCoroutines(false);
                Each("LateUpdate");
                foreach (GameObject go in gameObjects.ToList())
                    if (go.IsLive) foreach (Component c in go.components.ToList()) if (c is IEngineUpdate e && ((Behaviour)c).enabledValue && !c.destroyed) e.EngineUpdate();
                // OnGUI runs once per frame here, unlike Unity, which calls it once per GUI event,
                // such as a layout, a repaint and each input event, and so often several times a
                // frame.
                Each("OnGUI");
                GUI.EndFrame();
                RunCoroutines(true);
                EndOfFrame();
            }
            finally { inFrame = false; Input.EndFrame(); }
        }

        internal static void EndOfFrame()
        {
            FlushDestroy();
            while (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.LoadNow(scene);
            }
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }
    }

    /// <summary>An engine component that moves on its own each frame (agents, animators), after LateUpdate.</summary>
    interface IEngineUpdate { void EngineUpdate(); }

    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int stepped = -1;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        /// <summary>
        /// Always false in this stub, unlike Unity, where it stays true until the realtime seconds
        /// pass. The wait works only because World.Ready tests WaitForSecondsRealtime by resumeAt
        /// before its CustomYieldInstruction check. Reordering those checks, or stepping this
        /// object by hand, ends the wait at once.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
