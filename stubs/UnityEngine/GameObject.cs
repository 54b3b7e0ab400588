// Stand-in for UnityEngine.GameObject and Component: name, tag, layer, active self/in hierarchy,
// components found as Unity finds them, SetActive with Awake/OnEnable/OnDisable, and the Find
// searches over the active scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list that starts with its Transform, and reports changes
    /// of activity and added components to Engine so that scripts wake, enable and disable as
    /// Unity's do; the searches skip destroyed components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        Transform transform_;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { Engine.Created(this); }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool registered)
        {
            this.name = name;
            Attach(transform_ = new Transform());
            Engine.Register(this);
        }

        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelf_) return false;
                Transform p = transform_.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public bool isStatic { get; set; }

        /// <summary>
        /// Only compares the strings; Unity instead raises an error when the tag is not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Attached(c);
        }

        internal void SetAsset(bool asset)
        {
            isAsset = asset;
            foreach (Transform child in transform_.children) child.gameObject.SetAsset(asset);
        }

        /// <summary>UI objects carry a RectTransform in place of the plain Transform.</summary>
        internal void UseRectTransform()
        {
            if (transform_ is RectTransform) return;
            var rt = new RectTransform();
            rt.CopyFrom(transform_);
            components[components.IndexOf(transform_)] = rt;
            rt.go = this;
            transform_.destroyed = true;
            transform_ = rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform_;
            if (typeof(RectTransform).IsAssignableFrom(type) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas))
                UseRectTransform();
            if (type == typeof(RectTransform)) return transform_;
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return Walk(false).FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Walk(includeInactive).OfType<T>().ToArray(); }

        IEnumerable<Component> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components.ToList())
                if (!c.destroyed) yield return c;
            foreach (Transform child in transform_.children.ToList())
                foreach (var c in child.gameObject.Walk(includeInactive))
                    yield return c;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform_; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>()
        {
            var all = new List<T>();
            // Collects from inactive ancestors too, whereas Unity's GetComponentsInParent without
            // arguments leaves inactive objects out.
            for (Transform t = transform_; t != null; t = t.parent) all.AddRange(t.gameObject.GetComponents<T>());
            return all.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            // A method name that no script defines is skipped silently in this stub, while Unity's
            // default options log an error when nothing receives the message.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, methodName, value == null ? new object[0] : new[] { value });
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (var root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public bool TryGetComponent<T>(out T component) { return go.TryGetComponent(out component); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                Engine.EnabledChanged(this);
            }
        }
    }
}
