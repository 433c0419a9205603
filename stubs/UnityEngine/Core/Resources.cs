// Stand-in for the Unity engine: Resources, TextAsset, ScriptableObject and Placeholders.
// The game's art, prefabs and views are not part of this project: each resource path the code loads is a blank
// placeholder described by a plain data file.
//
// Folder: the environment variable UNITY_RESOURCES_PATH, else the first "src/Resources" folder found walking up from
// the current directory (then from the program's own folder).
// Map: <folder>/resources.txt, one resource a line, '#' starts a comment:
//     Scenes/Match3/Fields/Cells/Cell: Match3.Fields.Cells.Cell, UnityEngine.BoxCollider
//     Modules/Sounds/Configs/SoundsConfig: Sounds.SoundsConfig
//   Types are full names (nested types with '+'), looked up in every loaded assembly. A line with component types (or
//   none) is a GameObject placeholder named after the last part of the path, carrying those components; a line whose
//   first type is another Object (a ScriptableObject, Material, Mesh, Texture2D, ...) is an instance of that type.
//   A ScriptableObject gets its serialized fields from <folder>/<path>.json when that file exists. So does a GameObject
//   placeholder (a prefab's inspector data): each property names a serialized field of its components; a field of a
//   component type (or GameObject), or a list/array of them, given as an object (array of objects) gets child objects
//   named after the field (and index) or their own "name", carrying that component, filled from the object the same
//   way; "components" adds more types to such an object, "children" lists further children that no field holds.
// Data files: Load<TextAsset>(path) reads <folder>/<path>.txt, .json or .bytes.
//
// Load returns the same cached object for a path. A GameObject placeholder is an inactive template: not part of any
// scene, never updated, only copied by Instantiate. Load<T> gives the T component of it (or the GameObject).
// A path that is neither in the map nor a data file returns null.
//
// Placeholders (the same building for objects the host puts in a scene):
//   Placeholders.Create(name, params Type[])          a scene object with those components, fields filled, then active
//   Placeholders.CreateInactive(name, params Type[])  the same, left inactive (Awake runs when it is activated)
// Field filling: a [SerializeField] or public field of a Component type (or GameObject) that is still unassigned gets
// a fresh child object named after the field carrying that component (or an empty child); the new components are
// filled the same way, down to a depth of Placeholders.MaxDepth. A field that points at a prefab asset in the
// inspector (a pool's prefab) has a map line named "<component's full type name>.<field name>" instead: it gets that
// placeholder (or its component of the field's type), which is never part of a scene. Lists, arrays and strings that
// are still null become empty, as Unity deserializes them; value types stay as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static Dictionary<string, string[]> s_map;
        private static string s_folder;

        // The resources folder in use (see the top of this file); null when none is found.
        public static string Folder
        {
            get
            {
                LoadMap();
                return s_folder;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T) Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = LoadAsset(path, systemTypeInstance == typeof(TextAsset));
            if (asset == null)
            {
                return null;
            }
            if (systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.GetComponent(systemTypeInstance);
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        // Whether the resource map has a line for this path.
        internal static bool IsMapped(string path)
        {
            return LoadMap().ContainsKey(path);
        }

        internal static void ResetCache()
        {
            s_cache.Clear();
            s_map = null;
            s_folder = null;
        }

        private static Object LoadAsset(string path, bool textOnly)
        {
            string key = (textOnly ? "text:" : "asset:") + path;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object asset = null;
            string[] typeNames;
            if (!textOnly && LoadMap().TryGetValue(path, out typeNames))
            {
                asset = Build(path, typeNames);
            }
            if (asset == null)
            {
                asset = LoadText(path);
            }
            if (asset != null)
            {
                s_cache[key] = asset;
            }
            return asset;
        }

        private static Object Build(string path, string[] typeNames)
        {
            var types = new List<Type>();
            foreach (string typeName in typeNames)
            {
                Type t = FindType(typeName);
                if (t == null)
                {
                    Debug.LogWarning("Resources: type '" + typeName + "' of '" + path + "' not found");
                    continue;
                }
                types.Add(t);
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (types.Count > 0 && typeof(Object).IsAssignableFrom(types[0]) && !typeof(Component).IsAssignableFrom(types[0]))
            {
                Object asset = typeof(ScriptableObject).IsAssignableFrom(types[0])
                    ? ScriptableObject.CreateInstance(types[0])
                    : CreateAsset(types[0]);
                asset.name = name;
                string json = Path.Combine(s_folder, path + ".json");
                if (asset is ScriptableObject && File.Exists(json))
                {
                    JsonConvert.PopulateObject(File.ReadAllText(json), asset, new JsonSerializerSettings { ContractResolver = new SerializedFieldsResolver() });
                }
                return asset;
            }
            var go = new GameObject(name, true, true);
            foreach (Type t in types)
            {
                if (typeof(Component).IsAssignableFrom(t) && go.GetComponent(t) == null)
                {
                    go.AddComponent(t);
                }
            }
            string data = Path.Combine(s_folder, path + ".json");
            if (File.Exists(data))
            {
                PrefabData.Apply(go, Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(data)));
            }
            Placeholders.Fill(go, 0);
            return go;
        }

        private static Object CreateAsset(Type type)
        {
            try
            {
                return (Object) Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return (Object) System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static Object LoadText(string path)
        {
            if (s_folder == null)
            {
                return null;
            }
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(s_folder, path + ext);
                if (File.Exists(file))
                {
                    var asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = path.Substring(path.LastIndexOf('/') + 1);
                    return asset;
                }
            }
            return null;
        }

        internal static Type FindType(string fullName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(fullName, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        private static Dictionary<string, string[]> LoadMap()
        {
            if (s_map != null)
            {
                return s_map;
            }
            s_map = new Dictionary<string, string[]>();
            s_folder = FindFolder();
            string file = s_folder != null ? Path.Combine(s_folder, "resources.txt") : null;
            if (file == null || !File.Exists(file))
            {
                Debug.LogWarning("Resources: no resource map (set UNITY_RESOURCES_PATH or run below a folder holding src/Resources/resources.txt)");
                return s_map;
            }
            foreach (string raw in File.ReadAllLines(file))
            {
                int hash = raw.IndexOf('#');
                string line = (hash >= 0 ? raw.Substring(0, hash) : raw).Trim();
                int colon = line.IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }
                var types = new List<string>();
                foreach (string part in line.Substring(colon + 1).Split(','))
                {
                    if (part.Trim().Length > 0)
                    {
                        types.Add(part.Trim());
                    }
                }
                s_map[line.Substring(0, colon).Trim()] = types.ToArray();
            }
            return s_map;
        }

        private static string FindFolder()
        {
            string setting = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            if (!string.IsNullOrEmpty(setting))
            {
                return setting;
            }
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "Resources");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }

        // Reads and writes the fields Unity serializes (public and [SerializeField]), by field name.
        private sealed class SerializedFieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                for (Type t = type; t != null && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (ObjectCloner.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType))
                        {
                            JsonProperty p = CreateProperty(f, memberSerialization);
                            p.Readable = true;
                            p.Writable = true;
                            properties.Add(p);
                        }
                    }
                }
                return properties;
            }
        }
    }

    // A text or binary file shipped with the game, read through Resources.
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_bytes); }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    // A data asset; CreateInstance runs Awake and OnEnable, destroying it runs OnDisable and OnDestroy.
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject) Activator.CreateInstance(type, true);
            CallMessage(instance, "Awake");
            CallMessage(instance, "OnEnable");
            return instance;
        }

        internal static void CallMessage(ScriptableObject target, string message)
        {
            MethodInfo m = MessageCache.Find(target.GetType(), message, null);
            if (m != null && m.GetParameters().Length == 0)
            {
                MessageCache.Call(target, m, null);
            }
        }
    }

    public static class Placeholders
    {
        public static int MaxDepth = 4;

        public static GameObject Create(string name, params Type[] components)
        {
            GameObject go = CreateInactive(name, components);
            go.SetActive(true);
            return go;
        }

        public static GameObject CreateInactive(string name, params Type[] components)
        {
            var go = new GameObject(name, false, false);
            foreach (Type t in components)
            {
                if (go.GetComponent(t) == null)
                {
                    go.AddComponent(t);
                }
            }
            Fill(go, 0);
            return go;
        }

        // Gives every unassigned serialized Component/GameObject field of the object's scripts a fresh child.
        internal static void Fill(GameObject go, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Transform)
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (ObjectCloner.IsSerialized(f))
                        {
                            FillField(go, c, f, depth);
                        }
                    }
                }
            }
        }

        private static void FillField(GameObject go, Component owner, FieldInfo f, int depth)
        {
            Type type = f.FieldType;
            bool isGameObject = type == typeof(GameObject);
            if (!isGameObject && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract))
            {
                // As Unity deserializes it, a serialized list, array or string is never null.
                if (f.GetValue(owner) == null && (type.IsArray || type == typeof(string)
                    || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
                {
                    f.SetValue(owner, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : type == typeof(string) ? string.Empty : Activator.CreateInstance(type));
                }
                return;
            }
            if (Object.IsAlive(f.GetValue(owner) as Object))
            {
                return;
            }
            string asset = owner.GetType().FullName + "." + f.Name;
            if (Resources.IsMapped(asset))
            {
                f.SetValue(owner, Resources.Load(asset, type));
                return;
            }
            var child = new GameObject(f.Name, true, false);
            child.transform.SetParent(go.transform, false);
            if (isGameObject)
            {
                f.SetValue(owner, child);
                return;
            }
            Component value = child.AddComponent(type);
            f.SetValue(owner, value);
            Fill(child, depth + 1);
        }
    }
}
