// Stand-in for UnityEngine.GameObject: an object of the scene graph holding components (first the Transform),
// with activation that fires OnEnable/OnDisable down the hierarchy and component lookup by assignability.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps all components in one list with the Transform at index 0, and reports activation
    /// changes and new components to EngineLoop only while the object is neither destroyed nor an
    /// asset.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> ComponentList = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal SceneManager.SceneData m_Scene;
        [NonSerialized] private Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            ComponentList.Add(m_Transform);
            if (!asset) EngineLoop.Register(this);
        }

        internal void SetTransform(Transform t) { m_Transform = t; }

        internal bool IsLive { get { return !m_Destroyed && !m_IsAsset; } }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool isStatic { get; set; }

        public Scene scene
        {
            get
            {
                var root = transform.root.gameObject;
                return new Scene(root.m_Scene);
            }
        }

        internal void MoveToScene(SceneManager.SceneData scene) { m_Scene = scene; }

        // ---- activation ----

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            if (!value && before && IsLive) EngineLoop.Deactivate(this);
            m_ActiveSelf = value;
            if (value && activeInHierarchy && IsLive) EngineLoop.Activate(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (var req in EngineLoop.RequiredComponents(componentType))
                if (GetComponent(req) == null) AddComponent(req);
            Component c;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                var t = (Transform)EngineLoop.CreateComponent(componentType);
                t.m_GameObject = this;
                t.TakeOver(m_Transform);
                m_Transform.m_Destroyed = true;
                ComponentList[0] = t;
                m_Transform = t;
                EngineLoop.RegisterComponent(t);
                c = t;
            }
            else
            {
                c = EngineLoop.CreateComponent(componentType);
                c.m_GameObject = this;
                ComponentList.Add(c);
                if (IsLive) EngineLoop.RegisterComponent(c);
            }
            if (IsLive && activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        internal void RemoveComponent(Component c) { ComponentList.Remove(c); }

        private static bool Live(Component c) { return !c.m_Destroyed; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in ComponentList)
                if (Live(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in ComponentList)
                if (Live(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return ComponentList.Where(c => Live(c) && type.IsInstanceOfType(c)).ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return ComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return ComponentsInChildren(type, includeInactive).ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        private IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in GetComponents(type)) yield return c;
            foreach (var child in m_Transform.m_Children.ToArray())
                foreach (var c in child.gameObject.ComponentsInChildren(type, includeInactive))
                    yield return c;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            return ComponentsInParent(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return ComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        private IEnumerable<Component> ComponentsInParent(Type type, bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.GetComponents(type)) yield return c;
            }
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in ComponentList.ToArray())
                if (c is MonoBehaviour && Live(c)) EngineLoop.CallMessage((MonoBehaviour)c, methodName, value);
        }

        public void BroadcastMessage(string methodName, object parameter = null)
        {
            SendMessage(methodName, parameter);
            foreach (var child in m_Transform.m_Children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter);
        }

        // ---- global lookup ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in EngineLoop.LiveObjects())
                {
                    if (go.transform.m_Parent != null || go.name != parts[0]) continue;
                    var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in EngineLoop.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// A tag that no object carries gives an empty array here, even when the tag was never
        /// defined, where Unity throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
