// Stand-in for the Unity engine: GameObject, a named node that carries components and a Transform.
// Real behaviour: component list (AddComponent honouring [RequireComponent], GetComponent(s)/InChildren/InParent),
// active flags (SetActive runs Awake/OnEnable/OnDisable on the objects whose activeInHierarchy changes),
// layer, SendMessage by reflection.
// Objects built by Resources are templates: never live, never updated, only copied by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isTemplate;
        internal bool m_dontDestroyOnLoad;
        internal bool m_destroyScheduled;
        private readonly Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // activeSelf: the initial flag (the engine builds copies inactive); template: a Resources placeholder.
        internal GameObject(string name, bool activeSelf, bool template)
        {
            this.name = name;
            m_activeSelf = activeSelf;
            m_isTemplate = template;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            PlayerLoop.Register(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        // Active flags of this object and all its parents.
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsTemplate
        {
            get { return m_transform.root.gameObject.m_isTemplate; }
        }

        // Active in a scene: gets messages, updates and coroutines.
        internal bool IsLive
        {
            get { return !m_destroyed && activeInHierarchy && !IsTemplate; }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            List<GameObject> subtree = Subtree();
            var wasLive = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++)
            {
                wasLive[i] = subtree[i].IsLive;
            }
            m_activeSelf = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                subtree[i].OnLiveChanged(wasLive[i]);
            }
        }

        // Runs Awake/OnEnable or OnDisable after a change of the active flags or of the parent.
        internal void OnLiveChanged(bool wasLive)
        {
            bool live = IsLive;
            if (live == wasLive)
            {
                return;
            }
            foreach (Component c in m_components.ToArray())
            {
                if (ReferenceEquals(c.m_gameObject, this) && IsAlive(c))
                {
                    if (live)
                    {
                        PlayerLoop.Activate(c);
                    }
                    else
                    {
                        PlayerLoop.Deactivate(c);
                    }
                }
                if (IsLive != live)
                {
                    return;
                }
            }
        }

        // This object and all descendants, depth first.
        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject>();
            CollectSubtree(list);
            return list;
        }

        private void CollectSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.CollectSubtree(list);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType);
                return null;
            }
            foreach (Type required in RequiredComponents(componentType))
            {
                if (GetComponent(required) == null && !required.IsAbstract)
                {
                    AddComponent(required);
                }
            }
            Component c = CreateComponentInstance(componentType);
            AttachComponent(c);
            if (IsLive)
            {
                PlayerLoop.Activate(c);
            }
            return c;
        }

        internal static Component CreateComponentInstance(Type componentType)
        {
            ConstructorInfo ctor = componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return (Component) ctor.Invoke(null);
            }
            return (Component) System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(componentType);
        }

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        private static readonly Dictionary<Type, List<Type>> s_required = new Dictionary<Type, List<Type>>();

        // The types named by [RequireComponent] on the type and its bases (read by reflection, whatever the attribute's field names).
        internal static List<Type> RequiredComponents(Type type)
        {
            List<Type> list;
            if (s_required.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<Type>();
            foreach (object attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent")
                {
                    continue;
                }
                foreach (FieldInfo f in attr.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    AddRequired(list, f.GetValue(attr));
                }
            }
            s_required[type] = list;
            return list;
        }

        private static void AddRequired(List<Type> list, object value)
        {
            Type t = value as Type;
            if (t != null && typeof(Component).IsAssignableFrom(t) && !list.Contains(t))
            {
                list.Add(t);
            }
            Type[] many = value as Type[];
            if (many != null)
            {
                foreach (Type m in many)
                {
                    AddRequired(list, m);
                }
            }
        }

        public T GetComponent<T>()
        {
            return (T) (object) GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            AddComponentsOf(type, list);
            return list.ToArray();
        }

        private void AddComponentsOf(Type type, List<Component> list)
        {
            foreach (Component c in m_components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
        }

        internal static T[] Cast<T>(Component[] components)
        {
            var result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T) (object) components[i];
            }
            return result;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T) (object) GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        // Depth first from this object; inactive objects are skipped unless includeInactive.
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            AddComponentsOf(type, list);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_gameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method (any visibility, no or one parameter) on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!IsLive)
            {
                return;
            }
            bool received = Dispatch(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Calls the method on this object and then on each parent in turn, like SendMessage on each.
        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (t.m_gameObject.IsLive && t.m_gameObject.Dispatch(methodName, null))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
            }
        }

        private bool Dispatch(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || !IsAlive(c))
                {
                    continue;
                }
                MethodInfo m = MessageCache.Find(c.GetType(), methodName, value);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                MessageCache.Call(c, m, args);
            }
            return received;
        }
    }
}
