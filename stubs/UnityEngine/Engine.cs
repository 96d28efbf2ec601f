// Stand-in for Unity: the host's part. It runs the frames (physics, Update, destroys and scene
// loads), wakes behaviours, and in Run() takes console commands and prints what changes on screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static string pendingScene;
        static bool building;
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<string> logged = new HashSet<string>();

        /// <summary>Empties the world: no objects, no pending load, no quit.</summary>
        public static void Reset()
        {
            ClearScene();
            pendingDestroy.Clear(); Input.keysUp.Clear();
            pendingScene = null; Application.hasQuit = false;
        }

        static void ClearScene()
        {
            foreach (var g in scene) g.destroyed = true;
            scene.Clear(); contacts.Clear();
        }

        /// <summary>Makes Input.GetKeyUp(key) true for the next frame.</summary>
        public static void KeyUp(string key) => Input.keysUp.Add(key);

        /// <summary>The first scene object of that name, or null.</summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name);

        /// <summary>One frame of the given deltaTime: physics, Update, then pending destroys and scene load.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Physics(deltaTime);
            foreach (var g in scene.ToArray())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!g.destroyed && g.activeInHierarchy && b.enabled && b.awoken) Call(b, "Update", new object[0]);
            foreach (var g in pendingDestroy.ToArray()) Remove(g);
            pendingDestroy.Clear();
            Input.keysUp.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                ClearScene();
                building = true;
                try { SceneManager.builders[name](); } finally { building = false; }
                foreach (var g in scene.ToArray()) Wake(g);
            }
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            scene.Remove(g);
            foreach (var child in g.transform.children) Remove(child.gameObject);
        }

        static void Physics(float dt)
        {
            var live = scene.Where(g => g.activeInHierarchy).ToList();
            var solids = live.Where(g => g.GetComponent<Rigidbody2D>() == null)
                .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => !c.isTrigger).ToList();
            foreach (var body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                // Gravity applies only for a positive gravityScale, whereas in Unity a negative
                // scale pulls the body upward.
                if (body.gravityScale > 0) body.velocity.y -= 9.81f * body.gravityScale * dt;
                var p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * dt, p.y + body.velocity.y * dt, p.z);
                var own = body.GetComponent<BoxCollider2D>();
                if (own == null || own.isTrigger || body.velocity.y > 0) continue;
                // Unlike Unity's solver, a body only lands on top of static boxes while falling,
                // with no sideways blocking and no OnCollisionEnter2D.
                foreach (var ground in solids.Where(s => Overlap(own, s)))
                {
                    // A falling body stops on top of a static solid box.
                    float top = ground.transform.position.y + ground.size.y / 2;
                    body.transform.position = new Vector3(body.transform.position.x, top + own.size.y / 2, p.z);
                    body.velocity.y = 0;
                }
            }
            var colliders = live.SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i]; var b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    // Only OnTriggerEnter2D is sent, once per new overlap; Unity also sends
                    // OnTriggerStay2D and OnTriggerExit2D, which this stub never calls.
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Call(m, "OnTriggerEnter2D", new object[] { b });
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Call(m, "OnTriggerEnter2D", new object[] { a });
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            var p = a.transform.position; var q = b.transform.position;
            return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
        }

        /// <summary>Awake, once, for each behaviour of an active object and its children.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || g.destroyed || !scene.Contains(g) || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                Call(b, "Awake", new object[0]);
            }
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        /// <summary>Calls a method of that name, public or not, filling optional parameters; false if there is none.</summary>
        internal static bool Call(MonoBehaviour target, string method, object[] args)
        {
            var m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= args.Length
                    && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (m == null) return false;
            var all = m.GetParameters().Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
            Guard(() => m.Invoke(target, all));
            return true;
        }

        /// <summary>Runs a script's code; an exception is printed once on stderr and the frame goes on.</summary>
        internal static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                // Keyed on the first method outside System it went through: the frames around it vary.
                var site = new StackTrace(inner).GetFrames().Select(f => f.GetMethod())
                    .FirstOrDefault(m => !(m?.DeclaringType?.Namespace ?? "").StartsWith("System"));
                // Unity logs every exception, while this stub prints a repeated one only the first
                // time.
                if (logged.Add(inner.GetType() + inner.Message + site)) Console.Error.WriteLine(inner);
            }
        }

        /// <summary>Real-time frames until Application.Quit, with typed commands between frames.</summary>
        public static void Run()
        {
            var lines = new ConcurrentQueue<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); }) { IsBackground = true }.Start();
            var clock = Stopwatch.StartNew();
            double last = 0;
            var shown = new Dictionary<string, string>();
            var states = new Dictionary<Animator, string>();
            while (!Application.hasQuit)
            {
                while (lines.TryDequeue(out var line)) Command(line.Trim());
                Thread.Sleep(Math.Max(0, 16 - (int)((clock.Elapsed.TotalSeconds - last) * 1000)));
                double now = clock.Elapsed.TotalSeconds;
                Step((float)Math.Min(now - last, 1.0 / 3));
                last = now;
                PrintChanges(shown, states);
            }
        }

        static void Command(string line)
        {
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            var target = words.Length > 1 ? scene.FirstOrDefault(g => g.name == words[1] && g.activeInHierarchy) : null;
            if (words[0] == "key" && words.Length == 2) KeyUp(words[1]);
            else if (words[0] == "click" && words.Length == 2 && target?.GetComponent<Button>() is Button b) b.onClick.Invoke();
            else if (words[0] == "type" && words.Length >= 2 && target?.GetComponent<InputField>() is InputField f) f.text = words.Length > 2 ? words[2] : "";
            else if (words[0] == "select" && words.Length == 3 && target?.GetComponent<Dropdown>() is Dropdown d && int.TryParse(words[2], out int v)) d.value = v;
            else if (words.Length > 1 && words[0] is "click" or "type" or "select") Console.WriteLine($"not on screen: {words[1]}");
            else Console.WriteLine("commands: click NAME | type NAME TEXT | select NAME INDEX | key space");
        }

        /// <summary>What is on screen: shown texts, input fields, dropdowns, buttons and images.</summary>
        static Dictionary<string, string> Screen()
        {
            var screen = new Dictionary<string, string>();
            foreach (var g in scene.Where(g => g.activeInHierarchy))
                foreach (var c in g.components.OfType<Behaviour>().Where(c => c.enabled))
                {
                    string value = c switch
                    {
                        Text t => t.text.Replace("\n", " | "),
                        InputField f => "[" + f.text + "]",
                        Dropdown d => "<" + d.options[d.value].text + "> " + string.Join(", ", d.options.Select((o, i) => i + " " + o.text)),
                        Button => "(button)",
                        RawImage => "(image)",
                        _ => null
                    };
                    if (value != null) screen[g.name] = value;
                }
            return screen;
        }

        static void PrintChanges(Dictionary<string, string> shown, Dictionary<Animator, string> states)
        {
            var screen = Screen();
            foreach (var gone in shown.Keys.Except(screen.Keys).ToList()) { Console.WriteLine("- " + gone); shown.Remove(gone); }
            foreach (var item in screen.Where(i => !shown.TryGetValue(i.Key, out var old) || old != i.Value))
            {
                Console.WriteLine(item.Key + ": " + item.Value);
                shown[item.Key] = item.Value;
            }
            foreach (var a in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()))
                if (a.state != null && (!states.TryGetValue(a, out var old) || old != a.state))
                {
                    Console.WriteLine($"{a.gameObject.name} animation: {a.state}");
                    states[a] = a.state;
                }
            foreach (var dead in states.Keys.Where(a => a.gameObject.destroyed).ToList()) states.Remove(dead);
        }
    }
}
