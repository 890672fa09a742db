// Stand-in for the Unity engine's player loop: what the host (example/ or a test) calls to build,
// start and run a scene. It sends the messages, runs Invoke and coroutines on scaled time and
// reports trigger contacts between colliders, as the engine does for the scripts of src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly List<(MonoBehaviour owner, string method, double due, Action action)> invokes = new List<(MonoBehaviour, string, double, Action)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool running;
        static int generation;
        static double now;
        static int frameCount;

        /// <summary>True once a script has called Application.Quit.</summary>
        public static bool quitting { get; internal set; }

        /// <summary>Registers the builder that Application.LoadLevel(index) runs.</summary>
        public static void RegisterLevel(int index, Action build)
        {
            levels[index] = build;
        }

        /// <summary>The first component of the scene whose type has this name, active or not.</summary>
        public static Component Find(string typeName)
        {
            return objects.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == typeName);
        }

        public static T Find<T>() where T : Component
        {
            return objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>Starts the scene that has been built: Awake and OnEnable for what is active.</summary>
        public static void StartScene()
        {
            running = true;
            foreach (var b in behaviours.ToArray())
                b.Refresh();
        }

        /// <summary>One frame: Start, FixedUpdate, trigger contacts, Update, then due Invokes and coroutines.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            int gen = generation;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            frameCount++;
            foreach (var b in behaviours.ToArray())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                    if (gen != generation) return;
                }
            }
            // FixedUpdate is sent exactly once per frame, even while timeScale is zero, whereas
            // Unity runs it on its fixed timestep, zero or more times a frame, and not at all
            // while time is stopped.
            if (!Each("FixedUpdate", gen)) return;
            // Only entry and exit are reported; Unity also sends OnTriggerStay each step while two
            // triggers keep touching, and no behaviour gets that here.
            Contacts();
            // No LateUpdate follows Update here, unlike Unity's frame.
            if (gen != generation || !Each("Update", gen)) return;
            foreach (var i in invokes.Where(i => i.due <= now + 1e-6).OrderBy(i => i.due).ToArray())
            {
                if (gen != generation) return;
                invokes.Remove(i);
                if (i.action != null) i.action();
                else i.owner.Send(i.method);
            }
            foreach (var c in routines.ToArray())
            {
                if (gen != generation) return;
                if (!c.done && c.frame <= frameCount && c.due <= now + 1e-6 && (c.wait == null || c.wait.done))
                    Step(c);
            }
            routines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        static bool Each(string message, int gen)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.live && b.started) b.Send(message);
                if (gen != generation) return false;
            }
            return true;
        }

        /// <summary>Puts the engine's static state back: no objects, prefs, time, input, device or services.</summary>
        public static void Reset()
        {
            Clear();
            levels.Clear();
            now = 0;
            frameCount = 0;
            quitting = false;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.Reset();
            PlayerPrefs.Open(null);
            SystemInfo.graphicsMemorySize = 2048;
            QualitySettings.SetQualityLevel(0);
            QualitySettings.masterTextureLimit = 0;
            Random.InitState(0);
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        static void Clear()
        {
            generation++;
            running = false;
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            contacts.Clear();
            invokes.Clear();
            routines.Clear();
        }

        internal static void LoadLevel(int index)
        {
            Clear();
            // The new scene is built at once, in the middle of the caller's frame, while Unity's
            // LoadLevel takes effect in the next frame; the generation bump in Clear makes the
            // interrupted Frame return early.
            levels[index]();
            StartScene();
            foreach (var b in behaviours.ToArray())
                if (b.live) b.Send("OnLevelWasLoaded", index);
        }

        /// <summary>Runs an outside service's answer in the next frame, as the engine's callbacks arrive.</summary>
        internal static void Later(Action action)
        {
            invokes.Add((null, null, now, action));
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float seconds)
        {
            invokes.Add((owner, method, now + seconds, null));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var c in routines)
                if (c.owner == owner) c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            c.wait = current as Coroutine;
            c.due = now + (current is WaitForSeconds w ? w.seconds : 0);
            c.frame = frameCount + 1;
        }

        internal static void Send(MonoBehaviour target, string name, object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void Contacts()
        {
            var active = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var bodies = active.ToDictionary(c => c, c => c.attachedRigidbody);
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var a in active.Where(c => bodies[c] != null))
            {
                foreach (var b in active)
                {
                    if (b == a || bodies[b] == bodies[a] || (bodies[b] != null && b.id < a.id)) continue;
                    if (a.Overlaps(b)) touching.Add((a, b));
                }
            }
            var before = contacts;
            contacts = touching;
            foreach (var (a, b) in touching.Where(p => !before.Contains(p)).ToArray())
            {
                Deliver(a, b, "OnTriggerEnter");
                Deliver(b, a, "OnTriggerEnter");
            }
            foreach (var (a, b) in before.Where(p => !touching.Contains(p)).ToArray())
            {
                if (!bodies.ContainsKey(a) || !bodies.ContainsKey(b)) continue;
                Deliver(a, b, "OnTriggerExit");
                Deliver(b, a, "OnTriggerExit");
            }
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var target in targets)
                foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
                    b.Send(message, other);
        }
    }
}
