// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (the engine is not rebuilt here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>()
        {
            foreach (var c in m_GameObject.components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_GameObject.components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Depth-first pre-order over this object and its descendants (inactive ones only when asked).
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.components)
                if (c is T x) list.Add(x);
            foreach (var child in t.children) Collect(child, inactive, list);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        // A copy made by Instantiate starts over as a new behaviour.
        internal void ResetState() { awoken = onEnabled = started = false; }

        internal void Enable()
        {
            if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
            if (!onEnabled && !destroyed) { onEnabled = true; Engine.Send(this, "OnEnable"); }
        }

        internal void Disable()
        {
            if (!onEnabled) return;
            onEnabled = false;
            Engine.Send(this, "OnDisable");
        }

        internal void Kill()
        {
            if (destroyed) return;
            Disable();
            if (awoken) Engine.Send(this, "OnDestroy");
            destroyed = true;
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        /// <summary>
        /// Unity logs an error and refuses to start a coroutine on an inactive object, but this
        /// stub starts it and runs its first step anyway.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, stack = { routine } };
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }
    }
}
