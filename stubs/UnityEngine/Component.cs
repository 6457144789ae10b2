// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject,
// the enabled flag, and MonoBehaviour's Invoke timers. The engine calls the lifecycle methods
// (Awake, Start, Update, OnDestroy, ...) by name, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;
        internal int order = EngineHost.NextOrder();

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public partial class Behaviour : Component
    {
        [SerializeField]
        bool enabledValue = true;

        /// <summary>
        /// Setting enabled calls no OnEnable or OnDisable, which Unity would call when the value
        /// changes on an active object.
        /// </summary>
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

        public bool isActiveAndEnabled { get { return enabledValue && owner.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal class PendingInvoke
        {
            public string method;
            public float time;
        }

        internal readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        /// <summary>Calls the named method after the given seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            invokes.Add(new PendingInvoke { method = methodName, time = Time.time + time });
            EngineHost.WatchInvokes(this);
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.method == methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }
}
