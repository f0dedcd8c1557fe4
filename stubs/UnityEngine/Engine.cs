// Stand-in for the Unity engine's player loop and scene loading: the host builds a scene with
// Load, then runs frames of fixed length with Step. Not part of the engine's API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;
        internal static double time;
        private static bool loading;
        private static string sceneToLoad;
        private static List<KeyValuePair<double, Action>> invokes = new List<KeyValuePair<double, Action>>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Builds a scene: components wake only once the whole scene stands, as in a scene file.
        public static void Load(string name, Action build)
        {
            clear(name);
            loading = true;
            build();
            loading = false;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    Array.ForEach(g.components.ToArray(), enable);
                }
            }
        }

        // One frame: Start, physics, Update, due invokes, tweens, LateUpdate, then a scene load.
        public static void Step()
        {
            time += frameTime;
            List<Component> running = new List<Component>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    running.AddRange(g.components);
                }
            }
            foreach (Component c in running)
            {
                if (isOn(c) && !c.started)
                {
                    c.started = true;
                    send(c, "Start", null);
                }
            }
            // Physics advances exactly once per frame, and every frame has the same length. In
            // Unity, frame lengths vary and a frame may run zero or several fixed steps.
            Physics2D.step(frameTime);
            running.ForEach(c => { if (isOn(c)) send(c, "Update", null); });
            List<KeyValuePair<double, Action>> due = invokes.FindAll(i => i.Key <= time + 1e-6);
            invokes.RemoveAll(i => i.Key <= time + 1e-6);
            due.Sort((a, b) => a.Key.CompareTo(b.Key));
            due.ForEach(i => i.Value());
            DG.Tweening.DOTween.step(frameTime);
            running.ForEach(c => { if (isOn(c)) send(c, "LateUpdate", null); });
            Input.clear();
            if (sceneToLoad != null)
            {
                clear(sceneToLoad);
            }
        }

        internal static void requestLoad(string name)
        {
            sceneToLoad = name;
        }

        internal static void invoke(MonoBehaviour target, string methodName, float delay)
        {
            MethodInfo m = find(target.GetType(), methodName);
            invokes.Add(new KeyValuePair<double, Action>(time + Math.Max(delay, 0.001f), () => { if (target != null) m.Invoke(target, null); }));
        }

        internal static void enable(Component c)
        {
            if (loading || c.live || c.destroyed)
            {
                return;
            }
            c.live = true;
            if (!c.awoken)
            {
                c.awoken = true;
                send(c, "Awake", null);
            }
            if (!(c is Behaviour) || ((Behaviour)c).enabled)
            {
                send(c, "OnEnable", null);
            }
        }

        internal static void activate(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject part in g.subtree())
            {
                if (part.activeInHierarchy)
                {
                    Array.ForEach(part.components.ToArray(), enable);
                }
            }
        }

        internal static void deactivate(GameObject g)
        {
            foreach (GameObject part in g.subtree())
            {
                foreach (Component c in part.components.ToArray())
                {
                    // A Behaviour that is already disabled still gets OnDisable here, because
                    // enable marks it live too. Unity sends OnDisable only to enabled ones.
                    if (c.live)
                    {
                        c.live = false;
                        send(c, "OnDisable", null);
                    }
                }
            }
        }

        // Sends a message to every component of the object that has that method.
        internal static void message(GameObject g, string name, params object[] args)
        {
            foreach (Component c in g.components.ToArray())
            {
                // Inactive objects receive the message too. Unity's SendMessage is not delivered
                // to inactive objects.
                send(c, name, args);
            }
        }

        // Takes the object out of the scene: an asset that only Instantiate copies into it.
        public static void MakePrefab(GameObject g)
        {
            g.subtree().ForEach(part => objects.Remove(part));
        }

        private static void send(Component c, string name, object[] args)
        {
            MethodInfo m = find(c.GetType(), name);
            if (m != null && !c.destroyed)
            {
                m.Invoke(c, args == null || args.Length == 0 ? null : args);
            }
        }

        private static MethodInfo find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.ContainsKey(key))
            {
                MethodInfo found = null;
                for (Type t = type; found == null && t != null; t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                methods[key] = found;
            }
            return methods[key];
        }

        private static bool isOn(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
        }

        private static void clear(string name)
        {
            Array.ForEach(objects.ToArray(), g => Object.Destroy(g));
            invokes.Clear();
            sceneName = name;
            sceneToLoad = null;
        }
    }
}
