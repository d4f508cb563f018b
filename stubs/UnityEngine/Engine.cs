// Stand-in for Unity's player loop, scenes, time, input, saved prefs and the other engine services the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    // The host's side: register scene builders, step frames, reset everything between tests.
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static readonly List<GameObject> roots = new();
        public static string scene;
        public static int loads;
        public static bool quit;
        internal static bool mouse, building;
        internal static int frame;
        internal static string pendingScene;
        internal static readonly List<Routine> routines = new();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new();
        static readonly Dictionary<string, Action> builders = new();

        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public int frame; public float at; }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static void Reset()
        {
            foreach (var g in roots) Object.Destroy(g);
            roots.Clear();
            routines.Clear();
            invokes.Clear();
            builders.Clear();
            PlayerPrefs.DeleteAll();
            Advertisement.Reset();
            scene = pendingScene = null;
            quit = building = false;
            frame = loads = 0;
            Time.time = 0;
            Time.timeScale = 1;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
                Step();
        }

        public static void Step(bool mouseDown = false)
        {
            mouse = mouseDown;
            frame++;
            Time.time += Time.deltaTime;
            Physics();
            var behaviours = All(roots).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b && b.enabledNow && !b.started).ToList())
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in behaviours)
                if (b && b.enabledNow && b.started)
                    b.Send("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.owner && r.frame < frame && Due(r.at))
                    Advance(r);
            foreach (var call in invokes.Where(i => Due(i.at)).ToList())
            {
                invokes.Remove(call);
                if (call.owner)
                    call.owner.Send(call.method);
            }
            EndOfFrame();
        }

        // Scaled time adds up in float steps, so a wait is due within a small margin.
        static bool Due(float at) => Time.time >= at - 1e-4f;

        static void EndOfFrame()
        {
            RemoveDestroyed();
            if (pendingScene == null)
                return;
            foreach (var g in roots.Where(g => !g.keep).ToList())
                Object.Destroy(g);
            scene = pendingScene;
            pendingScene = null;
            loads++;
            building = true;
            builders[scene]();
            building = false;
            foreach (var g in roots.ToList())
                Refresh(g);
            RemoveDestroyed();
        }

        static void RemoveDestroyed()
        {
            foreach (var g in All(roots).Where(g => g.destroyed).ToList())
                g.transform.parent = null;
            roots.RemoveAll(g => g.destroyed);
            routines.RemoveAll(r => !r.owner);
            invokes.RemoveAll(i => !i.owner);
        }

        internal static IEnumerable<GameObject> All(IEnumerable<GameObject> gameObjects) =>
            gameObjects.SelectMany(g => All(g.transform.children.Select(t => t.gameObject)).Prepend(g));

        // Calls Awake and OnEnable on scripts that have become active, and stops those that no longer are.
        internal static void Refresh(GameObject root)
        {
            if (building)
                return;
            foreach (var g in All(new[] { root }).ToList())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    bool on = g.activeInHierarchy && !g.destroyed;
                    if (on && !b.enabledNow)
                    {
                        b.enabledNow = true;
                        if (!b.awoken)
                        {
                            b.awoken = true;
                            b.Send("Awake");
                        }
                        b.Send("OnEnable");
                    }
                    else if (!on && b.enabledNow)
                    {
                        // A script that goes inactive loses its coroutines but gets no OnDisable
                        // here, which Unity would send.
                        b.enabledNow = false;
                        routines.RemoveAll(r => r.owner == b);
                    }
                }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.at = r.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        // Moves each free body and sends OnTriggerEnter2D to its scripts when its box begins to overlap another.
        static void Physics()
        {
            var active = All(roots).Where(g => g.activeInHierarchy && !g.destroyed).ToList();
            var colliders = active.SelectMany(g => g.components.OfType<Collider2D>()).ToList();
            foreach (var body in active.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.constraints == RigidbodyConstraints2D.FreezePosition)
                {
                    body.velocity = new Vector2(0, 0);
                    body.touching.Clear();
                    continue;
                }
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                var box = body.GetComponent<Collider2D>();
                if (box == null)
                    continue;
                var now = colliders.Where(c => c.gameObject != body.gameObject && c && box.Overlaps(c)).ToList();
                // Only the moving body's own scripts get OnTriggerEnter2D, and any overlap counts
                // with no trigger flag; Unity also tells the other collider's scripts and needs
                // one of the pair to be a trigger.
                foreach (var other in now.Except(body.touching).ToList())
                    foreach (var script in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (other && script.enabledNow)
                            script.Send("OnTriggerEnter2D", other);
                body.touching = now;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts a fixed 0.02 s times timeScale, where Unity measures real frame time.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public static class Input
    {
        /// <summary>
        /// Buttons other than 0 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouse;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, where Unity saves them to disk, and only
        /// ints are kept.
        /// </summary>
        static readonly Dictionary<string, int> values = new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class Application
    {
        public const string identifier = "com.example.game";
        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
