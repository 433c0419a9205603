// The engine's part of a run: the project container from the project-wide installers of SceneTable, a scene
// builder that gives every scene load its objects and its scene container, and the player loop with the player's
// clicks. Tests start the same host in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public class GameHost
    {
        public SceneContext Project { get; private set; }
        public SceneContext Scene { get; private set; }
        public string SceneName { get; private set; }

        /// <summary>
        /// Resets the engine, builds the project container and loads the Preloader scene.
        /// </summary>
        public static GameHost Start()
        {
            PlayerLoop.Reset();
            var host = new GameHost();
            SceneManager.SetBuildScenes(Enum.GetNames(typeof(Scenes.SceneId)));
            SceneManager.SceneBuilder = host.BuildScene;

            // The project-wide objects hang under the first installer's object, so the project container injects them.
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
            host.Project = SceneContext.RunProject(installers, null);

            SceneManager.LoadScene(Scenes.SceneId.Preloader.ToString());
            return host;
        }

        /// <summary>
        /// Runs the player loop for the given number of frames, or until the game quits. Each click waits until an
        /// object of that name is active, then the player clicks it.
        /// </summary>
        public void Run(int frames, IList<string> clicks = null)
        {
            int next = 0;
            for (int frame = 0; frame < frames && !PlayerLoop.QuitRequested; frame++)
            {
                if (clicks != null && next < clicks.Count && PlayerInput.Pending == 0 && PlayerInput.FindTarget(clicks[next]) != null)
                {
                    Console.WriteLine("[Host] click " + clicks[next]);
                    PlayerInput.Click(clicks[next++]);
                }
                PlayerLoop.Step();
            }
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
            List<GameObject> roots = CreateObjects(spec.Objects);
            List<MonoInstaller> installers = CreateInstallers(spec.Installers);
            roots.AddRange(installers.Select(i => i.gameObject));
            SceneName = name;
            Scene = SceneContext.Run(Project.Container, installers, null, roots);
        }

        private static List<MonoInstaller> CreateInstallers(IEnumerable<string> typeNames)
        {
            var installers = new List<MonoInstaller>();
            foreach (Type type in Resolve(typeNames))
            {
                installers.Add((MonoInstaller) Placeholders.CreateInactive(type.Name, type).GetComponent(type));
            }
            return installers;
        }

        private static List<GameObject> CreateObjects(IEnumerable<string> typeNames)
        {
            return Resolve(typeNames).Select(type => Placeholders.Create(type.Name, type)).ToList();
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
