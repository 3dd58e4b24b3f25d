// Stand-in for Unity's player loop (engine not available here), driven by the host. One Step is a
// frame of 1/60 s: time advance, fixed steps of 0.02 s (FixedUpdate, then FixedStep physics),
// BeforeUpdate, Start for new scripts, Update, coroutines and invokes, TweenUpdate, LateUpdate,
// end-of-frame coroutines, destroys, AfterFrame, a pending scene load. Script messages are found
// by reflection (any visibility, base classes included); an exception in one is logged as Unity
// does and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const double FrameTime = 1.0 / 60, FixedTime = 0.02, Epsilon = 1e-6;

        /// <summary>Reset ran: stand-ins with state of their own clear it.</summary>
        public static event Action Resetting;
        /// <summary>Before Update: input sampling, pointer events, gestures.</summary>
        public static event Action BeforeUpdate;
        /// <summary>Each fixed step after the FixedUpdate messages: physics.</summary>
        public static event Action<float> FixedStep;
        /// <summary>After coroutines and before LateUpdate: tweens.</summary>
        public static event Action<float> TweenUpdate;
        /// <summary>After end-of-frame work and destroys.</summary>
        public static event Action AfterFrame;

        internal static int frame, fixedSteps, hold;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double at, repeat;
            public bool dead;
        }

        internal static double Now => frame * FrameTime;

        /// <summary>Live components of type T (interfaces too) on active objects, in creation order.</summary>
        public static List<T> All<T>() => components.Where(c => !c.destroyed && c.go.activeInHierarchy).OfType<T>().ToList();

        /// <summary>Live components of type T, inactive objects included, in creation order.</summary>
        public static List<T> AllIncludingInactive<T>() => components.Where(c => !c.destroyed).OfType<T>().ToList();

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--) Step();
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = (float)FixedTime;
            while ((fixedSteps + 1) * FixedTime <= Now + Epsilon)
            {
                fixedSteps++;
                Message("FixedUpdate");
                Hook(() => FixedStep?.Invoke((float)FixedTime), nameof(FixedStep));
            }
            Time.deltaTime = (float)FrameTime;
            Hook(BeforeUpdate, nameof(BeforeUpdate));
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour b && b.on && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Message("Update");
            Resume(false);
            RunInvokes();
            Hook(() => TweenUpdate?.Invoke(Time.deltaTime), nameof(TweenUpdate));
            Message("LateUpdate");
            Resume(true);
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].at <= Now + Epsilon)
                {
                    Object o = doomed[i].obj;
                    doomed.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
            Hook(AfterFrame, nameof(AfterFrame));
            SceneManager.Apply();
        }

        /// <summary>Destroys every object (their OnDisable/OnDestroy run), zeroes time and clears
        /// PlayerPrefs, the trace, invokes, coroutines and the scene state.</summary>
        public static void Reset()
        {
            hold = 0;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parentTransform is null) DestroyNow(g);
            }
            objects.Clear();
            components.Clear();
            doomed.Clear();
            routines.Clear();
            invokes.Clear();
            frame = fixedSteps = 0;
            Time.deltaTime = (float)FrameTime;
            PlayerPrefs.Clear();
            SceneManager.Clear();
            Trace.Lines.Clear();
            Resetting?.Invoke();
        }

        /// <summary>Runs a hook; an exception from the scripts it calls is logged, as Unity's systems do.</summary>
        private static void Hook(Action hook, string name)
        {
            try
            {
                hook?.Invoke();
            }
            catch (Exception e)
            {
                Report(e, name);
            }
        }

        private static void Message(string name)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b.on && b.started) Send(b, name);
            }
        }

        /// <summary>The method of that name with at most maxArgs parameters, declared on the type or a base.</summary>
        internal static MethodInfo Method(Type type, string name, int maxArgs)
        {
            if (methods.TryGetValue((type, name, maxArgs), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= maxArgs);
            }
            return methods[(type, name, maxArgs)] = m;
        }

        internal static void Send(MonoBehaviour b, string name, object arg = null, int maxArgs = 0)
        {
            MethodInfo m = Method(b.GetType(), name, maxArgs);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, b.GetType().Name + "." + name);
            }
        }

        private static void Report(Exception e, string where)
        {
            Console.Error.WriteLine(e);
            Debug.LogError(e.GetType().Name + " in " + where + ": " + e.Message);
        }

        /// <summary>Brings Awake, OnEnable and OnDisable of the object's tree up to date with its state.</summary>
        internal static void Sync(GameObject go)
        {
            if (hold > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void Sync(Component c)
        {
            if (hold > 0 || c.destroyed) return;
            if (!c.awoken && c.go.activeInHierarchy)
            {
                c.awoken = true;
                if (c is MonoBehaviour awake) Send(awake, "Awake");
            }
            bool active = c.go.activeInHierarchy, on = c.awoken && active && !c.destroyed && (c is not Behaviour b || b.enabled);
            if (on != c.on)
            {
                c.on = on;
                if (c is MonoBehaviour m) Send(m, on ? "OnEnable" : "OnDisable");
            }
            if (!active && c is MonoBehaviour owner) StopRoutines(r => ReferenceEquals(r.owner, owner));
        }

        /// <summary>Destroys now: OnDisable, then OnDestroy, over the whole tree of a GameObject.</summary>
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed || o is Transform) return;
            var gos = new List<GameObject>();
            if (o is GameObject g) Subtree(g, gos);
            List<Component> comps = o is Component one ? new List<Component> { one } : gos.SelectMany(x => x.components).ToList();
            foreach (Component c in comps)
            {
                if (c.on)
                {
                    c.on = false;
                    if (c is MonoBehaviour b) Send(b, "OnDisable");
                }
            }
            foreach (Component c in comps)
            {
                if (c.awoken && c is MonoBehaviour b) Send(b, "OnDestroy");
            }
            foreach (Component c in comps)
            {
                c.destroyed = true;
                c.on = false;
                if (c is MonoBehaviour b)
                {
                    StopRoutines(r => ReferenceEquals(r.owner, b));
                    CancelInvokes(b, null);
                }
            }
            foreach (GameObject x in gos) x.destroyed = true;
            if (o is GameObject root) root.transform.parentTransform?.children.Remove(root.transform);
            if (o is Component single) single.go.components.Remove(single);
            o.destroyed = true;
            objects.RemoveAll(x => x.destroyed);
            components.RemoveAll(x => x.destroyed);
        }

        private static void Subtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform child in g.transform.children) Subtree(child.gameObject, list);
        }

        #region Coroutines and invokes

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name, root = routine };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next wait; nested enumerators run in place.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, co.owner.GetType().Name + " coroutine " + top.GetType().Name);
                    StopRoutines(r => r == co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) StopRoutines(r => r == co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                }
                else if (!(y is Coroutine other && other.done))
                {
                    co.wait = y;
                    co.frame = frame;
                    co.until = y is WaitForSeconds w ? Now + w.seconds : 0;
                    return;
                }
            }
        }

        /// <summary>Ends the matching coroutines; those waiting on one of them go on at once.</summary>
        internal static void StopRoutines(Func<Coroutine, bool> which)
        {
            List<Coroutine> stopped = routines.Where(r => !r.done && which(r)).ToList();
            if (stopped.Count == 0) return;
            foreach (Coroutine r in stopped) r.done = true;
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.done && r.wait is Coroutine c && stopped.Contains(c)) Advance(r);
            }
        }

        /// <summary>Resumes the coroutines whose wait is over: end-of-frame ones or the others.</summary>
        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && (co.frame == frame || Now + Epsilon < co.until || co.wait is Coroutine { done: false })) continue;
                Advance(co);
            }
            routines.RemoveAll(r => r.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat) =>
            invokes.Add(new Invocation { owner = owner, name = name, at = Now + delay, repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in invokes)
            {
                if (ReferenceEquals(i.owner, owner) && (name == null || i.name == name)) i.dead = true;
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                while (!i.dead && i.at <= Now + Epsilon)
                {
                    if (i.repeat > 0) i.at += i.repeat;
                    else i.dead = true;
                    Send(i.owner, i.name);
                }
            }
            invokes.RemoveAll(i => i.dead);
        }

        #endregion
    }

    public static class Time
    {
        /// <summary>Game time of the current frame.</summary>
        public static float time => (float)Engine.Now;
        /// <summary>1/60 s in a frame, 0.02 s inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; } = 1f / 60;
    }
}
