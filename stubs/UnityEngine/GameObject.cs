// Stand-in for the Unity engine's GameObject (UnityEngine): tag, layer, activation with Unity's
// Awake/OnEnable/OnDisable calls, component lookups on self, children and parents, and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        internal bool isPrefabRoot;
        internal bool building;
        Transform transformValue;

        /// <summary>
        /// Any string is kept as the tag here; Unity refuses a tag that is not defined in its tag
        /// manager and reports an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for others.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            building = !live || World.deferring > 0;
            if (live && World.deferring > 0) World.deferred.Add(this);
            transformValue = new Transform();
            transformValue.Attach(this);
            components.Add(transformValue);
            World.gameObjects.Add(this);
        }

        /// <summary>Instantiate's copy is complete: wake it as a whole, as Unity does.</summary>
        internal void CloneFinished(GameObject source)
        {
            foreach (Transform t in transform.GetComponentsInChildren<Transform>(true)) t.gameObject.building = false;
            if (IsLive) World.Activate(this);
        }

        internal bool InPrefab { get { return transform.root.gameObject.isPrefabRoot; } }
        internal bool IsLive { get { return !destroyed && !building && !InPrefab && activeInHierarchy; } }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool wasLive = IsLive;
            activeSelfValue = value;
            if (!wasLive && IsLive) World.Activate(this);
            else if (wasLive && !IsLive) World.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = AddComponentSilently(type);
            if (IsLive) World.Wake(c);
            return c;
        }
        internal Component AddComponentSilently(Type type)
        {
            if (type == typeof(Transform)) return transform;
            // RequireComponent and DisallowMultipleComponent are not looked at here; Unity adds
            // the components a type requires and refuses a second disallowed one.
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the hierarchy.
                t.ReplaceOn(transformValue);
                components[components.IndexOf(transformValue)] = t;
                transformValue = t;
            }
            else components.Add(c);
            if (c is MonoBehaviour) Cloner.FillDefaults(c);
            c.Attach(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return InChildren(type, includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) is Component c) return c;
            return null;
        }
        // The object asked is always searched; below it, inactive objects only with includeInactive
        // (the game reads the bones of a switched-off ragdoll and the labels of hidden panels this way).
        IEnumerable<Component> InChildren(Type type, bool includeInactive, bool self = true)
        {
            // Unity returns components only from active GameObjects, so without includeInactive an
            // inactive object asked yields nothing there, unlike this search.
            if (!self && !includeInactive && !activeSelf) yield break;
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            foreach (Transform child in transform.Children)
                foreach (Component c in child.gameObject.InChildren(type, includeInactive, false)) yield return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in World.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    Transform found = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return World.LiveObjects().FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null here (and an empty array below), unlike Unity,
        /// which throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return World.LiveObjects().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return World.LiveObjects().Where(g => g.tag == tag).ToArray(); }
    }
}
