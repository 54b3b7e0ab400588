// The engine stand-in's player loop, in Unity's order: a scene wakes all at once (Awake and
// OnEnable on every active object), Start runs before an object's first Update, then each frame
// FixedUpdate and physics, Update, coroutines and invokes, LateUpdate, end-of-frame coroutines and
// the destroys that are due. Unity's message methods are found by name, private or public.
// The player program (stubs/Player) and the tests drive it; the game never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Holds every scene object, script, running coroutine, pending Invoke and pending destroy in
    /// static lists and steps them frame by frame: objects made while Loading is true wait for
    /// Wake, a scene load asked for during a frame waits until that frame ends, and Reset clears
    /// all of it together with time, input, PlayerPrefs, Resources, the scene manager and physics.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static bool inFrame;
        static int? levelLoaded;
        static string sceneToLoad;
        static int sceneIndexToLoad;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        /// <summary>While true, new objects wait for Wake(), as the objects of a scene being loaded do.</summary>
        public static bool Loading { get; set; } = true;

        /// <summary>An empty scene, empty PlayerPrefs and fresh time and input.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            levelLoaded = null;
            sceneToLoad = null;
            inFrame = false;
            Loading = true;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            SceneManager.Reset();
            Physics.Reset();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        }

        /// <summary>Every live object of the scene, Resources prefabs included, in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Attached(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        /// <summary>An object made while the game runs wakes at once.</summary>
        internal static void Created(GameObject go)
        {
            if (!Loading) Refresh(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!Loading && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) AwakeBehaviour(mb);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!Loading) Refresh(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Loading && b is MonoBehaviour mb && mb.awoken) UpdateEnabled(mb);
        }

        static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken && go.activeInHierarchy) AwakeBehaviour(mb);
                    else if (mb.awoken) UpdateEnabled(mb);
                }
            if (!go.activeInHierarchy)
                StopCoroutinesOf(go);
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        static void AwakeBehaviour(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            UpdateEnabled(mb);
        }

        static void UpdateEnabled(MonoBehaviour mb)
        {
            bool on = !mb.destroyed && mb.enabled_ && mb.go.activeInHierarchy;
            if (on == mb.onEnabled) return;
            mb.onEnabled = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Wakes the scene: Awake and OnEnable on every active object not yet awake.</summary>
        public static void Wake()
        {
            Loading = false;
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && !mb.awoken && mb.go.activeInHierarchy) AwakeBehaviour(mb);
            if (levelLoaded.HasValue)
            {
                int level = levelLoaded.Value;
                levelLoaded = null;
                foreach (var mb in behaviours.ToList())
                    if (Runs(mb) && mb.go.transform.root.gameObject.keepOnLoad) Send(mb, "OnLevelWasLoaded", new object[] { level });
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled_ && mb.go.activeInHierarchy;
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && Runs(mb)) Send(mb, message);
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            if (Loading) Wake();
            inFrame = true;
            Time.Advance();
            Input.BeginFrame();
            foreach (var mb in behaviours.ToList())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            // Unlike Unity, which calls FixedUpdate once for each fixed time step that has fallen
            // due (zero, one or several times in a frame), this runs FixedUpdate and one physics
            // step once per frame over the whole frame's deltaTime, with fixedTime set equal to
            // time.
            if (Time.timeScale > 0)
            {
                Time.fixedTime = Time.time;
                Each("FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Each("Update");
            RunCoroutines(false);
            RunInvokes();
            Each("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroys.ToList())
                if (d.Value <= Time.timeAsDouble + 1e-6)
                {
                    destroys.Remove(d);
                    if (d.Key) DestroyNow(d.Key);
                }
            inFrame = false;
            if (sceneToLoad != null) DoLoadScene();
        }

        /// <summary>Runs n frames, or up to a scene load: the next scene's objects must be built before it runs.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
                if (Loading) return;
            }
        }

        /// <summary>Runs frames until the given seconds of unscaled game time have passed.</summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames(Math.Max(1, (int)Math.Round(seconds / Time.frameStep)));
        }

        /// <summary>The application going to the background (true) or coming back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in behaviours.ToList())
                if (Runs(mb))
                {
                    Send(mb, "OnApplicationPause", new object[] { paused });
                    Send(mb, "OnApplicationFocus", new object[] { !paused });
                }
        }

        // ---- messages ----

        internal static object Send(MonoBehaviour mb, string name) { return Send(mb, name, new object[0]); }

        /// <summary>Calls a message method by name, as Unity does; a returned IEnumerator runs as a coroutine.</summary>
        internal static object Send(MonoBehaviour mb, string name, object[] args, bool startRoutine = true)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            object result = null;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            if (startRoutine && result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
            return result;
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out var found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(mi => mi.Name == name && !mi.IsGenericMethod));
                methods[key] = found = list.ToArray();
            }
            return found.FirstOrDefault(mi => mi.GetParameters().Length == argCount)
                ?? found.FirstOrDefault(mi => mi.GetParameters().Length == 0);
        }

        /// <summary>A physics message to every awake script of an active object, enabled or not, as Unity sends them.</summary>
        internal static void SendToAll(GameObject go, string message, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Send(mb, message, new[] { arg });
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            co.wait = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                if (y is WaitForSeconds ws) co.resumeAt = Time.timeAsDouble + ws.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            object y = co.wait;
            if (y is WaitForEndOfFrame) return false;
            if (co.steppedFrame == Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.timeAsDouble + 1e-6 >= co.resumeAt;
            if (y is Coroutine other) return other.done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co)) Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void StopCoroutinesOf(GameObject go)
        {
            foreach (var co in coroutines.Where(c => c.owner.go == (object)go).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeAsDouble + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.timeAsDouble + 1e-6 < inv.at) continue;
                invokes.Remove(inv);
                if (inv.owner.gameObject.activeInHierarchy) Send(inv.owner, inv.method);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, delay <= 0 ? double.NegativeInfinity : Time.timeAsDouble + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Send(mb, "OnDisable");
                }
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
                StopCoroutines(mb, co => true);
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
            c.destroyed = true;
        }

        // ---- scenes ----

        internal static void LoadScene(string name, int index)
        {
            sceneToLoad = name;
            sceneIndexToLoad = index;
            if (!inFrame) DoLoadScene();
        }

        static void DoLoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(go);
            destroys.Clear();
            SceneManager.SetActive(name, sceneIndexToLoad);
            Debug.Log("[scene] " + name);
            levelLoaded = sceneIndexToLoad;
            Loading = true;
        }
    }
}
