// Stand-in for UnityEngine's GameObject, Component, Behaviour and MonoBehaviour: the object tree with its
// components, active self / in hierarchy, tags, GetComponent(InChildren/InParent), GameObject.Find over
// active scene objects, and the MonoBehaviour services (coroutines, Invoke). Lifecycle messages are sent by
// Headless.Engine as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using Headless;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        bool m_Active = true;
        // A view loaded from Resources (a prefab asset) or a copy still being built: not alive.
        internal bool isAsset;
        internal List<IDisposable> disposeOnDestroy;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            isAsset = asset;
            tr = rect ? new RectTransform() : new Transform();
            tr.m_GameObject = this;
            components.Add(tr);
            if (!asset) Engine.AddRoot(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => m_Active;
        internal bool IsLive => !destroyed && !Root.isAsset;
        internal GameObject Root { get { var t = tr; while (t.m_Parent != null) t = t.m_Parent; return t.m_GameObject; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var t = tr; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active) return false;
                    if (t.m_Parent == null) return !t.m_GameObject.isAsset;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            Engine.ChangeTree(this, () => m_Active = value);
        }

        /// <summary>
        /// Any string is compared as given, even a tag that was never defined; Unity reports an
        /// error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) tr = tr.ToRect();
                return tr;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (IsLive) Engine.Refresh(this, false);
            return c;
        }
        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (!Root.isAsset) Engine.Register(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy || isAssetTree)
            {
                var c = GetComponent(type);
                if (c != null) return c;
            }
            foreach (var child in tr.children)
            {
                var c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        // Inside a view not yet alive, "active" means active self all the way up.
        bool isAssetTree { get { if (!Root.isAsset) return false; for (var t = tr; t != null; t = t.m_Parent) if (!t.m_GameObject.m_Active) return false; return true; } }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy || isAssetTree)
                foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
            foreach (var child in tr.children) child.m_GameObject.Collect(l, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.m_Parent)
            {
                var c = t.m_GameObject.GetComponent(typeof(T));
                if (c != null && t.m_GameObject.activeInHierarchy) return (T)(object)c;
            }
            return default;
        }
        // An active scene object by name, or by path ("a/b") from a root.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var root in Engine.Roots)
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        var t = root.tr.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in Engine.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken, onEnabled, started;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.tr;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public bool CompareTag(string t) => m_GameObject.tag == t;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.IsLive) Engine.Refresh(m_GameObject, false);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
