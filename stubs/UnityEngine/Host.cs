// Stand-in for the Unity player loop: the frames, the messages Awake, OnEnable, Start, Update,
// OnDisable and OnDestroy, coroutines, Invoke and scene loading. It is also the small surface a
// host program and the tests drive: register scenes, load one, step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double wakeTime;
        internal Coroutine nested;
    }

    public static class Host
    {
        // Game time advances by this much each frame (times Time.timeScale).
        public const float FrameTime = 0.02f;

        // Frames of 0.02f add up a hair short of a delay: what is due within this is due now.
        private const double Due = 1e-4;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>> invokes =
            new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static string pendingScene;

        internal static double time;
        internal static float timeScale = 1f;

        public static int FrameCount { get; private set; }

        public static string SceneName { get; private set; }

        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<GameObject> Objects()
        {
            return objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        // Destroys the scene's objects but those kept by DontDestroyOnLoad and builds the scene
        // registered under the name.
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            SceneName = name;
            scenes[name]();
        }

        // A new run, as when the player starts again: no objects, time 0, Resources and
        // PlayerPrefs read afresh, and the scripts' static fields back to their initial values.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.parent == null) DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            pendingScene = null;
            SceneName = null;
            time = 0;
            timeScale = 1f;
            FrameCount = 0;
            QuitRequested = false;
            Resources.Clear();
            PlayerPrefs.Reload();
            // Only the static fields of classes deriving from MonoBehaviour are reset. Those of
            // other classes, such as EventSystem's or AdmobAd's instance, keep their values,
            // unlike a real restart of the player.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == typeof(Host).Assembly) continue;
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException) { continue; }
                foreach (Type type in types)
                {
                    if (!type.IsSubclassOf(typeof(MonoBehaviour)) || type.ContainsGenericParameters) continue;
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
                    }
                    if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
                }
            }
        }

        // ConstructorInfo.Invoke does not run a type initializer again: call it from IL.
        private static void Rerun(ConstructorInfo initializer)
        {
            DynamicMethod method = new DynamicMethod("Rerun", null, Type.EmptyTypes, initializer.Module, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Call, initializer);
            il.Emit(OpCodes.Ret);
            method.Invoke(null, null);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            FrameCount++;
            time += FrameTime * timeScale;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour script && script.enabled) scripts.Add(script);
                }
            }
            // Step sends only Start and Update to scripts, while Unity also sends FixedUpdate and
            // LateUpdate.
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started || !Alive(script)) continue;
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (Alive(script)) Send(script, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.Value.Value > time + Due) continue;
                invokes.Remove(invoke);
                if (invoke.Key == null) continue;
                MethodInfo m = Find(invoke.Key.GetType(), invoke.Value.Key);
                if (m != null) Call(invoke.Key, m);
                else Debug.LogError("Trying to Invoke method: " + invoke.Key.GetType().Name + "." + invoke.Value.Key + " couldn't be called.");
            }
            foreach (Object obj in toDestroy.ToArray()) DestroyNow(obj);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        private static bool Alive(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject> { root };
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (GameObject go in objects)
                {
                    if (ReferenceEquals(go.parent, tree[i]) && !tree.Contains(go)) tree.Add(go);
                }
            }
            return tree;
        }

        internal static void Activate(MonoBehaviour script)
        {
            if (script == null) return;
            if (!script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            if (script.enabled && Alive(script)) Send(script, "OnEnable");
        }

        internal static void Deactivate(MonoBehaviour script)
        {
            if (script == null || !script.awoken) return;
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, script));
            if (script.enabled) Send(script, "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (GameObject child in Tree(go))
                {
                    if (child.destroyed) continue;
                    foreach (Component c in child.components.ToArray()) DestroyComponent(c);
                    child.destroyed = true;
                    objects.Remove(child);
                }
            }
            else
            {
                DestroyComponent((Component)obj);
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null && script.gameObject.activeInHierarchy) Deactivate(script);
            c.destroyed = true;
            if (script != null && script.awoken) Send(script, "OnDestroy");
            coroutines.RemoveAll(r => ReferenceEquals(r.owner, c));
            invokes.RemoveAll(i => ReferenceEquals(i.Key, c));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static bool Ready(Coroutine c)
        {
            if (c.nested != null) return c.nested.done;
            return FrameCount >= c.resumeFrame && time + Due >= c.wakeTime;
        }

        // Runs a coroutine to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                c.done = true;
                return;
            }
            object wait = c.routine.Current;
            c.nested = wait as Coroutine;
            c.resumeFrame = FrameCount + 1;
            c.wakeTime = wait is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float delay)
        {
            invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>(
                target, new KeyValuePair<string, double>(methodName, time + delay)));
        }

        // Sends a message to a script: the method of that name on its class or a base class,
        // private ones included, as Unity finds it.
        internal static void Send(MonoBehaviour script, string message)
        {
            MethodInfo m = Find(script.GetType(), message);
            if (m != null) Call(script, m);
        }

        private static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        private static void Call(MonoBehaviour script, MethodInfo m)
        {
            try
            {
                // A message method that returns IEnumerator, such as a Start written as a
                // coroutine, is called but its iterator is dropped, so none of its body runs;
                // Unity runs such a Start as a coroutine.
                m.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
