// Stand-in for part of the Unity engine, written for this project: the frame loop the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop for the host: registered scenes, the live objects, and Frame(), which runs
    /// Start, Update, Invoke, coroutines, LateUpdate, OnGUI and the deferred Destroy/LoadLevel once.
    /// </summary>
    public static class Host
    {
        public static float Step = 1f / 30f;
        public static Action<string> Log;
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o && !o.transform.root.gameObject.asset).ToArray(); } }

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys every object (OnDestroy called), empties the queues, zeroes time and input, reloads PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); pendingStart.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear();
            pendingLevel = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Load();
            GUI.BeginFrame(); GUI.BeginFrame(); // twice: drops armed and queued clicks
        }

        public static void Run(float seconds)
        {
            for (int n = Frames(seconds); n > 0 && !QuitRequested; n--) Frame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            for (int n = Frames(maxSeconds); !done(); n--)
            {
                if (n <= 0 || QuitRequested) return false;
                Frame();
            }
            return true;
        }

        static int Frames(float seconds) { return (int)Math.Ceiling(seconds / Step - 1e-3); }

        /// <summary>
        /// A GameObject outside the scene, as a prefab asset is: no messages, not in Objects, untouched by
        /// LoadLevel. Give parent to build its children the same way. Instantiate makes live copies.
        /// </summary>
        public static GameObject Prefab(string name, GameObject parent = null)
        {
            var go = new GameObject(name, false) { asset = parent == null };
            if (parent != null) go.transform.SetParentLocal(parent.transform);
            return go;
        }

        public static void Frame()
        {
            // Each frame moves game time on by the fixed Step (1/30 s unless changed) instead of
            // by real elapsed time, so a run of frames always covers the same game time.
            Time.Advance(Step);
            Input.BeginFrame();
            var waiting = new List<MonoBehaviour>();
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (mb.destroyed) continue;
                    else if (!mb.Live) waiting.Add(mb);
                    else { mb.started = true; Call(mb, "Start", null, false); }
            }
            pendingStart.AddRange(waiting);
            Each("Update");
            foreach (Invocation i in invokes.ToArray())
                if (i.due <= Time.time + 1e-5f && invokes.Remove(i) && i.owner) Call(i.owner, i.method, null, false);
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && !(c.owner && c.owner.gameObject.activeInHierarchy)) Stop(c);
                else if (!c.done && c.Ready) Resume(c);
            Each("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // per GUI event such as layout, repaint and input.
            Each("OnGUI");
            for (var due = destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList(); due.Count > 0; due = destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList())
                foreach (var d in due)
                {
                    destroys.Remove(d);
                    if (!d.Key) continue;
                    // A Transform queued on its own is dropped without any message; Unity also
                    // refuses to destroy a Transform, but it logs an error.
                    if (d.Key is GameObject go) DestroyNow(go);
                    else if (d.Key is Component c && !(c is Transform)) DestroyNow(c);
                }
            if (pendingLevel != null) LoadLevel();
        }

        static void Each(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.Live) Call(mb, message, null, false);
        }

        static void LoadLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded: not registered"); return; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
            build();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        // Children first, then this object's components get OnDestroy (if awake) and it leaves the scene.
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyNow(c);
            go.destroyed = true;
            go.transform.SetParentLocal(null);
            objects.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.Live) mb.Call("OnDisable");
                StopCoroutines(mb, null);
                if (mb.awoken) mb.Call("OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        /// <summary>Calls the named method (any access); a one-argument overload takes value. Exceptions are logged like Unity does.</summary>
        internal static object Call(MonoBehaviour target, string name, object value, bool withValue)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                found = new MethodInfo[2];
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length < 2 && found[m.GetParameters().Length] == null)
                            found[m.GetParameters().Length] = m;
                methods[(type, name)] = found;
            }
            MethodInfo method = withValue ? found[1] ?? found[0] : found[0] ?? found[1];
            if (method == null) return null;
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
                if (name == "Start" && result is IEnumerator e) Start(target, e, null);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return null;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.owner == (object)owner && (name == null || c.name == name)) Stop(c);
        }

        static void Stop(Coroutine c) { c.done = true; routines.Remove(c); }

        // Runs the routine to its next yield and records what it waits for; a finished routine resumes its waiters.
        static void Resume(Coroutine c)
        {
            while (true)
            {
                c.wait = null;
                c.frame = Time.frameCount + 1;
                c.until = 0;
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; }
                if (c.done) return;
                if (!more)
                {
                    Stop(c);
                    foreach (Coroutine w in routines.ToArray())
                        if (w.wait == c && !w.done) Resume(w);
                    return;
                }
                object y = c.routine.Current;
                if (y is WaitForSeconds s) c.until = Time.now + s.seconds - 1e-5;
                else if (y is IEnumerator inner) { c.wait = Start(c.owner, inner, null); if (c.wait != null && c.wait.done) continue; }
                else if (y is Coroutine other) { c.wait = other; if (other.done) continue; }
                return;
            }
        }
    }
}
