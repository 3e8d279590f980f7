// Stand-in for UnityEngine's GameObject (the engine is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool m_Active = true;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        GameObject(bool bare) { Engine.objects.Add(this); }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Unity throws for a tag that is not defined in the project, but this stub accepts any
        /// string.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_Active) return;
            var before = Behaviours();
            m_Active = value;
            if (value) StartUp();
            else foreach (var b in before) b.Disable();
        }

        // Behaviours of this object and its descendants that are live in the hierarchy now.
        List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            if (activeInHierarchy)
                foreach (var c in transform.GetComponentsInChildren<MonoBehaviour>(true))
                    if (c.gameObject.activeInHierarchy) list.Add(c);
            return list;
        }

        // Awake/OnEnable for every behaviour that just became live (after AddComponent, SetActive, Instantiate).
        internal void StartUp()
        {
            foreach (var b in Behaviours()) b.Enable();
        }

        void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Enable();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            // Unity logs an error when asked to destroy a Transform, but this stub returns
            // silently.
            if (c is Transform) return;
            if (c is MonoBehaviour b) b.Kill();
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>() { return transform.GetComponent<T>(); }

        public static GameObject Find(string name)
        {
            // Unity reads a leading slash as starting at a root object, but here such a path finds
            // no object, because the walk reaches the root one part short.
            bool path = name.Contains("/");
            string[] parts = name.Split('/');
            foreach (var g in Engine.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (!path) { if (g.name == name) return g; continue; }
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // Unity throws for an undefined tag, but this stub returns null.
            foreach (var g in Engine.AllObjects())
                if (g.activeInHierarchy && g.m_Tag == tag) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(true) { name = name, layer = layer, m_Tag = m_Tag, m_Active = m_Active };
            map[this] = copy;
            foreach (var c in components)
            {
                var cc = (Component)c.ShallowCopy();
                (cc as MonoBehaviour)?.ResetState();
                copy.Attach(cc);
                map[c] = cc;
            }
            copy.transform.CopyTree(parent);
            foreach (var child in transform.children)
                child.gameObject.CloneTree(map, copy.transform);
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            for (int i = components.Count - 1; i > 0; i--) RemoveComponent(components[i]);
            transform.SetParent(null, true);
            destroyed = true;
            transform.destroyed = true;
            Engine.objects.Remove(this);
        }
    }
}
