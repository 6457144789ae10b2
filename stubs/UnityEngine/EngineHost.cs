// Stand-in for the Unity player loop and editor: what the engine would do around the game's scripts
// (build a scene by name, call Awake/Start/Update/OnDestroy in Unity's order, run Invoke timers,
// destroy at the end of the frame, load scenes, feed Input, pause and resume). The host program
// drives it; it is not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<MonoBehaviour> invokers = new HashSet<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static int pendingSceneFrames;
        static int orderCounter;
        internal static int building;

        public static bool QuitRequested { get; internal set; }

        public static Scene ActiveScene { get; private set; }

        public static IEnumerable<GameObject> SceneRoots { get { return roots.Where(r => !r.destroyed).ToList(); } }

        internal static int NextOrder()
        {
            return ++orderCounter;
        }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>Takes root and its children out of the scene: an asset for Instantiate.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.isPrefab = true;
            roots.Remove(root);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isPrefab && !roots.Contains(go)) {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        /// <summary>Every active object of the loaded scene, depth first.</summary>
        internal static IEnumerable<GameObject> AllActive()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) {
                AddActive(root, list);
            }
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (go.destroyed || !go.activeSelfValue) {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children) {
                AddActive(child.gameObject, list);
            }
        }

        static List<Component> ActiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in AllActive()) {
                list.AddRange(go.components);
            }
            // Components run in creation order here; Unity promises no order between scripts
            // unless a script execution order is set.
            list.Sort((a, b) => a.order.CompareTo(b.order));
            return list;
        }

        /// <summary>The named instance method of type or a base type, public or not (cached).</summary>
        public static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found)) {
                for (Type t = type; t != null && found == null; t = t.BaseType) {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a lifecycle or message method; an exception is logged, as Unity's console does, and the frame goes on.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) {
                return;
            }
            try {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                LogException(e.InnerException);
            }
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void AwakeComponent(Component c)
        {
            // No OnEnable follows Awake here, and OnDisable is never called, unlike Unity, which
            // calls OnEnable right after Awake on an enabled component.
            if (!c.awoken && !c.destroyed) {
                c.awoken = true;
                Call(c, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddActive(go, list);
            List<Component> comps = list.SelectMany(o => o.components).OrderBy(c => c.order).ToList();
            foreach (Component c in comps) {
                AwakeComponent(c);
            }
        }

        internal static void WatchInvokes(MonoBehaviour mb)
        {
            invokers.Add(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>Loads a scene now: the host's start.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = name;
            pendingSceneFrames = 0;
            DoSceneLoad();
        }

        internal static void RequestScene(string name, int frames)
        {
            pendingScene = name;
            pendingSceneFrames = frames;
        }

        static void DoSceneLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!builders.TryGetValue(name, out build)) {
                Console.WriteLine("[scene] no scene named \"" + name + "\" is built by this host");
                return;
            }
            Console.WriteLine("[scene] " + name);
            foreach (GameObject root in roots.ToArray()) {
                if (!root.dontDestroy) {
                    DestroyNow(root);
                }
            }
            Scene old = ActiveScene;
            building++;
            try {
                build();
            } finally {
                building--;
            }
            ActiveScene = new Scene(name);
            foreach (Component c in ActiveComponents()) {
                AwakeComponent(c);
            }
            try {
                SceneManager.RaiseActiveSceneChanged(old, ActiveScene);
            } catch (Exception e) {
                LogException(e);
            }
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            // FixedUpdate and LateUpdate are never called, and Physics2D.Simulate gets the whole
            // frame's time at once, while Unity runs physics in fixed steps with FixedUpdate and
            // calls LateUpdate after every Update.
            Physics2D.Simulate(deltaTime);
            List<Component> comps = ActiveComponents();
            foreach (Component c in comps) {
                Behaviour b = c as Behaviour;
                if (b != null && !b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Component c in comps) {
                Behaviour b = c as Behaviour;
                if (b != null && b.started && !b.destroyed && b.isActiveAndEnabled) {
                    Call(b, "Update");
                }
            }
            RunInvokes();
            EndOfFrame();
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in invokers.ToArray()) {
                if (mb.destroyed) {
                    invokers.Remove(mb);
                    continue;
                }
                foreach (MonoBehaviour.PendingInvoke due in mb.invokes.Where(i => i.time <= Time.time).ToList()) {
                    mb.invokes.Remove(due);
                    Call(mb, due.method);
                }
            }
        }

        static void EndOfFrame()
        {
            if (pendingScene != null) {
                if (pendingSceneFrames <= 0) {
                    DoSceneLoad();
                } else {
                    pendingSceneFrames--;
                }
            }
            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList()) {
                if (d.Value <= Time.time) {
                    pendingDestroy.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.EndFrame();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null) {
                Component c = (Component)obj;
                if (c.awoken) {
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject o in all) {
                foreach (Component c in o.components.ToArray()) {
                    if (c.awoken && !c.destroyed) {
                        Call(c, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                o.destroyed = true;
            }
            if (go.transform.parentValue != null) {
                go.transform.parentValue.children.Remove(go.transform);
            }
            roots.Remove(go);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) {
                Collect(child.gameObject, list);
            }
        }

        /// <summary>Presses a Button (its onClick runs) or a Toggle (it flips), as a player's click does.</summary>
        public static bool Press(Component target, out string why)
        {
            Selectable s = target as Selectable;
            if (s == null) {
                why = "nothing clickable there";
                return false;
            }
            if (!s.gameObject.activeInHierarchy) {
                why = "it is not active";
                return false;
            }
            if (!s.enabled || !s.interactable) {
                why = "it is disabled";
                return false;
            }
            why = null;
            // The component's Press is called directly, with no raycast, so an object lying over
            // the button does not block the press as it would through Unity's EventSystem.
            Input.Press(s.transform.position);
            try {
                s.Press();
            } catch (Exception e) {
                LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        /// <summary>The mouse button goes down at the given screen point in the next frame.</summary>
        public static void Tap(Vector3 screenPosition)
        {
            Input.Press(screenPosition);
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        public static void Pause(bool paused)
        {
            foreach (Component c in ActiveComponents()) {
                if (c.awoken) {
                    Call(c, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Destroys everything, persistent objects included, and starts the clock again: a fresh player start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) {
                DestroyNow(root);
            }
            roots.Clear();
            pendingDestroy.Clear();
            invokers.Clear();
            pendingScene = null;
            Time.time = 0;
            Time.frameCount = 0;
            QuitRequested = false;
            ActiveScene = default(Scene);
            Input.EndFrame();
        }
    }
}
