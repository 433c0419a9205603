// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
// Real behaviour: names, "destroyed objects compare equal to null" (== / != / implicit bool),
// Instantiate (deep copy of a GameObject hierarchy with its components and serialized fields, see ObjectCloner.cs),
// Destroy at the end of the frame (optionally after a delay on the loop's clock), DestroyImmediate,
// DontDestroyOnLoad, FindObjectOfType(s) over the live scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only two HideFlags members are defined here, unlike Unity, whose HideFlags has more;
    /// NotEditable keeps Unity's value of 8.
    /// </summary>
    public enum HideFlags
    {
        None = 0,
        NotEditable = 8
    }

    public class Object
    {
        private static int s_nextInstanceId = 1;

        private readonly int m_instanceId;
        private string m_name;
        internal bool m_destroyed;

        public Object()
        {
            m_instanceId = s_nextInstanceId++;
            m_name = string.Empty;
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public HideFlags hideFlags { get; set; }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x);
            bool yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return !IsAlive(this);
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // A shallow copy for objects that are not part of a hierarchy (materials, scriptable objects, ...).
        internal virtual Object CloneShallow()
        {
            var copy = (Object) MemberwiseClone();
            typeof(Object).GetField("m_instanceId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(copy, s_nextInstanceId++);
            copy.m_destroyed = false;
            return copy;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCloner.Clone(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T) ObjectCloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T) ObjectCloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T) ObjectCloner.Clone(original, null, true, position, rotation);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        // The Unity 4 name of Destroy, still called by older scripts.
        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, unlike Unity, which refuses to destroy an
        /// asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            PlayerLoop.DestroyNow(obj);
        }

        // Marks the root of the object's hierarchy so that scene loads keep it.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component) target).gameObject;
            }
            if (go != null)
            {
                // A child marks its root in this stub, unlike Unity, which applies
                // DontDestroyOnLoad only to root objects and logs a warning for a child.
                go.transform.root.gameObject.m_dontDestroyOnLoad = true;
            }
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T) FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            var result = new T[found.Length];
            for (int i = 0; i < found.Length; i++)
            {
                result[i] = (T) found[i];
            }
            return result;
        }

        // Active scene objects (not templates, not destroyed) whose GameObject or component matches the type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (IsAlive(c) && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result.ToArray();
        }
    }
}
