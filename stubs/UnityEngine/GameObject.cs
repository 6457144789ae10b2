// Stand-in for UnityEngine.GameObject: a named object holding components, active or not, found
// by name or path over the active objects of the loaded scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        internal bool isPrefab;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform, while Unity gives a plain Transform to an object
            // that is not part of a UI.
            RectTransform t = new RectTransform();
            t.gameObject = this;
            this.components.Add(t);
            EngineHost.AddRoot(this);
            foreach (Type type in components) {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    if (!t.gameObject.activeSelfValue) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>True while the object belongs to the loaded scene (not a prefab asset, not destroyed).</summary>
        internal bool InScene {
            get { return !destroyed && !transform.root.gameObject.isPrefab; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) {
                return;
            }
            activeSelfValue = value;
            if (value && activeInHierarchy && InScene && EngineHost.building == 0) {
                EngineHost.AwakeTree(this);
            }
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && InScene && EngineHost.building == 0) {
                EngineHost.AwakeComponent(c);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c) && !c.destroyed) {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) {
                if (c is T && !c.destroyed) {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) {
                if (c is T && !c.destroyed) {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) {
                return;
            }
            foreach (Component c in go.components) {
                if (c is T && !c.destroyed) {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children) {
                Collect(child.gameObject, list, includeInactive);
            }
        }

        /// <summary>
        /// Finds an active object of the loaded scene by name, or by a path of names ("A/B/C"): the
        /// first name anywhere, each following one a direct child.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.AllActive()) {
                if (go.name != parts[0]) {
                    continue;
                }
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) {
                    Transform next = null;
                    foreach (Transform child in t.children) {
                        if (child.name == parts[i] && child.gameObject.activeSelfValue) {
                            next = child;
                            break;
                        }
                    }
                    t = next;
                }
                if (t != null) {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>Calls the named method (public or not) on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped without a message, while Unity's
            // SendMessage logs an error by default when nothing receives it.
            foreach (Component c in components.ToArray()) {
                if (!c.destroyed) {
                    EngineHost.Call(c, methodName, value);
                }
            }
        }
    }
}
