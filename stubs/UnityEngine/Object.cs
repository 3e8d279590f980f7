// Stand-in for UnityEngine's Object (the engine is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            // Here two distinct destroyed objects compare equal, whereas Unity compares them by
            // instance ID, so they differ.
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity can also clone other Object types such as Mesh, but here anything other than a
            // GameObject or a Component fails the cast.
            if (original is Component c) return (T)(Object)Clone(c.gameObject).components[c.gameObject.components.IndexOf(c)];
            return (T)(Object)Clone((GameObject)(Object)original);
        }

        static GameObject Clone(GameObject g)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = g.CloneTree(map, null);
            copy.name = g.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component comp && !(comp is Transform))
                    for (Type t = comp.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object v = f.GetValue(comp);
                            if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(comp, m);
                            else if (v is Array a && v.GetType().GetElementType().IsSubclassOf(typeof(Object)))
                            {
                                a = (Array)a.Clone();
                                for (int i = 0; i < a.Length; i++)
                                    if (a.GetValue(i) is Object e && map.TryGetValue(e, out var me)) a.SetValue(me, i);
                                f.SetValue(comp, a);
                            }
                        }
            copy.StartUp();
            return copy;
        }

        /// <summary>
        /// This copies every field and shares referenced lists and objects, whereas Unity's
        /// Instantiate deep-copies only serialized fields and starts the rest as on a new instance.
        /// </summary>
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj)
        {
            if (obj != null && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject g) g.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else if ((object)obj != null) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps root objects only.
            if (g != null && g.transform.parent == null) g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in Engine.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components)
                    if (c is T tc) return tc;
            }
            return null;
        }
    }
}
