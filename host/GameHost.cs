// The engine's part of a run: the project container from the project-wide installers of SceneTable, a scene
// builder that gives every scene load its objects and its scene container, and the player loop with the player's
// clicks. Tests start the same host in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public class GameHost
    {
        /// <summary>A click list entry WAIT + N holds the clicks after it for N frames.</summary>
        public const string WAIT = "wait:";

        public SceneContext Project { get; private set; }
        public SceneContext Scene { get; private set; }
        public string SceneName { get; private set; }

        /// <summary>
        /// Resets the engine (an earlier run in this process ends as on quit) and the game's static state, builds the
        /// project container and loads the Preloader scene, whose start runs the project's initializables with its own.
        /// </summary>
        public static GameHost Start()
        {
            PlayerLoop.Reset();
            ResetStatics();
            var host = new GameHost();
            SceneManager.SetBuildScenes(Enum.GetNames(typeof(Scenes.SceneId)));
            SceneManager.SceneBuilder = host.BuildScene;

            // The project-wide objects hang under the first installer's object, so the project container injects them.
            // Their Awake waits for the container, as Unity runs a context first.
            PlayerLoop.HoldActivation();
            List<MonoInstaller> installers = CreateInstallers(SceneTable.Project.Installers);
            Transform holder = installers[0].transform;
            foreach (GameObject view in CreateObjects(SceneTable.Project.Objects))
            {
                view.transform.SetParent(holder);
            }
            foreach (MonoInstaller installer in installers)
            {
                installer.gameObject.SetActive(true);
            }
            host.Project = SceneContext.RunProject(installers, null, true);

            SceneManager.LoadScene(Scenes.SceneId.Preloader.ToString());
            return host;
        }

        /// <summary>
        /// Runs the player loop for the given number of frames, or until the game quits. Each click waits until an
        /// object of that name is active with nothing in front of it, then the player clicks it; an entry WAIT + N
        /// holds the next clicks for N frames.
        /// </summary>
        public void Run(int frames, IList<string> clicks = null)
        {
            int next = 0, resume = 0;
            for (int frame = 0; frame < frames && !PlayerLoop.QuitRequested; frame++)
            {
                if (clicks != null && next < clicks.Count && clicks[next].StartsWith(WAIT))
                {
                    resume = frame + int.Parse(clicks[next++].Substring(WAIT.Length));
                }
                if (clicks != null && next < clicks.Count && frame >= resume && PlayerInput.Pending == 0 && CanClick(PlayerInput.FindTarget(clicks[next])))
                {
                    Console.WriteLine("[Host] click " + clicks[next]);
                    PlayerInput.Click(clicks[next++]);
                }
                PlayerLoop.Step();
            }
        }

        /// <summary>
        /// The objects a player can click now, named as a click takes them (the shortest "Parent/Child" path that finds
        /// that object): live, nothing in front of them, with a click handler (a tk2dUIItem with a listener or a message
        /// target, a UI Button with a listener).
        /// </summary>
        public List<string> Clickable()
        {
            const BindingFlags instance = BindingFlags.Instance | BindingFlags.NonPublic;
            var names = new List<string>();
            foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
            {
                var item = c as tk2dUIItem;
                var button = c as UnityEngine.UI.Button;
                bool handled = item != null && item.enabled && (item.sendMessageTarget != null && item.SendMessageOnClickMethodName != ""
                    || new[] { "OnClick", "OnClickUIItem", "OnDown", "OnUp", "OnRelease" }.Any(e => typeof(tk2dUIItem).GetField(e, instance).GetValue(item) != null))
                    || button != null && button.interactable && button.isActiveAndEnabled
                    && ((System.Collections.ICollection) typeof(UnityEngine.Events.UnityEvent).GetField("m_listeners", instance).GetValue(button.onClick)).Count > 0;
                if (!handled || !CanClick(c.gameObject))
                {
                    continue;
                }
                string name = c.name;
                for (Transform t = c.transform.parent; PlayerInput.FindTarget(name) != c.gameObject && t != null; t = t.parent)
                {
                    name = t.name + "/" + name;
                }
                if (PlayerInput.FindTarget(name) == c.gameObject && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        private static bool CanClick(GameObject target)
        {
            return target != null && PlayerInput.Hit(target) == target;
        }

        // Each start is a fresh program, as Unity reloads the scripts' domain: the static fields of the game's classes
        // go back to their initial values. A class with static readonly fields (compiled code may hold their values)
        // keeps those and the fields its initializer sets; its other static fields go back to their defaults.
        private static void ResetStatics()
        {
            foreach (Type type in typeof(Scenes.SceneId).Assembly.GetTypes())
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsLiteral).ToArray();
                if (type.ContainsGenericParameters || fields.Length == 0)
                {
                    continue;
                }
                bool rerun = type.TypeInitializer != null && !fields.Any(f => f.IsInitOnly);
                HashSet<FieldInfo> initialized = rerun ? new HashSet<FieldInfo>() : SetByInitializer(type);
                foreach (FieldInfo field in fields.Where(f => !f.IsInitOnly && !initialized.Contains(f)))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (rerun)
                {
                    // Reflection does not run a type initializer twice; a call from generated code does.
                    var initializer = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = initializer.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    ((Action) initializer.CreateDelegate(typeof(Action)))();
                }
            }
        }

        // The static fields the type initializer stores to (stsfld, 0x80, with a field token, table 0x04).
        private static HashSet<FieldInfo> SetByInitializer(Type type)
        {
            var fields = new HashSet<FieldInfo>();
            MethodBody body = type.TypeInitializer != null ? type.TypeInitializer.GetMethodBody() : null;
            byte[] il = body != null ? body.GetILAsByteArray() : new byte[0];
            for (int i = 0; i + 4 < il.Length; i++)
            {
                if (il[i] == 0x80 && il[i + 4] == 0x04)
                {
                    try
                    {
                        fields.Add(type.Module.ResolveField(BitConverter.ToInt32(il, i + 1)));
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            return fields;
        }

        private void BuildScene(string name)
        {
            SceneSpec spec;
            if (!SceneTable.Scenes.TryGetValue(name, out spec))
            {
                Debug.LogError("[Host] no scene named " + name);
                return;
            }
            Console.WriteLine("[Host] scene " + name);
            PlayerLoop.HoldActivation();
            try
            {
                List<GameObject> roots = CreateObjects(spec.Objects);
                List<MonoInstaller> installers = CreateInstallers(spec.Installers);
                roots.AddRange(installers.Select(i => i.gameObject));
                SceneName = name;
                SceneContext scene = SceneContext.Run(Project.Container, installers, null, roots);
                // A scene may load the next one while its container starts (Preloader loads Menu): keep the newest.
                if (SceneName == name)
                {
                    Scene = scene;
                }
            }
            finally
            {
                PlayerLoop.ReleaseActivation();
            }
        }

        private static List<MonoInstaller> CreateInstallers(IEnumerable<string> typeNames)
        {
            var installers = new List<MonoInstaller>();
            foreach (Type type in Resolve(typeNames))
            {
                var installer = (MonoInstaller) CreateObject(type, false).GetComponent(type);
                FillAssets(installer);
                installers.Add(installer);
            }
            return installers;
        }

        private static List<GameObject> CreateObjects(IEnumerable<string> typeNames)
        {
            return Resolve(typeNames).Select(type => CreateObject(type, true)).ToList();
        }

        // A scene object or installer with inspector data (values, lists, the objects its fields point at) is the
        // Resources placeholder "SceneObjects/<full class name>", filled from its .json; the others are blank placeholders.
        private static GameObject CreateObject(Type type, bool active)
        {
            var prefab = Resources.Load("SceneObjects/" + type.FullName, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                return active ? Placeholders.Create(type.Name, type) : Placeholders.CreateInactive(type.Name, type);
            }
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.name = type.Name;
            go.SetActive(active);
            return go;
        }

        // The assets an installer's inspector fields point at (configs and other ScriptableObjects) ship in
        // src/Resources, each under its class name.
        private static void FillAssets(MonoBehaviour behaviour)
        {
            for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(ScriptableObject).IsAssignableFrom(field.FieldType) && field.GetValue(behaviour) == null
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        UnityEngine.Object asset = Resources.Load(field.FieldType.Name, field.FieldType);
                        if (asset == null)
                        {
                            Debug.LogWarning("[Host] no resource " + field.FieldType.Name + " for " + t.Name + "." + field.Name);
                        }
                        field.SetValue(behaviour, asset);
                    }
                }
            }
        }

        private static IEnumerable<Type> Resolve(IEnumerable<string> typeNames)
        {
            foreach (string typeName in typeNames)
            {
                Type type = typeof(Scenes.SceneId).Assembly.GetType(typeName) ?? typeof(GameObject).Assembly.GetType(typeName);
                if (type == null)
                {
                    Debug.LogError("[Host] scene table names a class that is not built: " + typeName);
                    continue;
                }
                yield return type;
            }
        }
    }
}
