// Stand-in for the Unity engine: scenes and scene loading (UnityEngine.SceneManagement).
// Scene files are not part of this project: the host registers how a scene is built.
//   SceneManager.SceneBuilder = name => { ... }   builds the objects of the scene with that name (the host's scene table)
//   SceneManager.SetBuildScenes("Preloader", "Map", ...)   the build-index <-> name table (index = position)
// LoadScene(name) loads at the end of the current frame (at once when no frame is running): every root object not
// marked DontDestroyOnLoad is destroyed (OnDisable, OnDestroy), the new scene becomes the active one (GetActiveScene,
// Application.loadedLevelName), SceneBuilder builds it, then every live MonoBehaviour gets OnLevelWasLoaded(buildIndex)
// (-1 for a name not in the table). Without a builder the new scene is empty.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string m_name;
        private readonly int m_buildIndex;

        internal Scene(string name, int buildIndex)
        {
            m_name = name;
            m_buildIndex = buildIndex;
        }

        public string name
        {
            get { return m_name; }
        }

        public int buildIndex
        {
            get { return m_buildIndex; }
        }
    }

    public static class SceneManager
    {
        private static readonly List<string> s_buildScenes = new List<string>();
        private static readonly List<Scene> s_pending = new List<Scene>();
        private static Scene s_active = new Scene(string.Empty, -1);

        // Builds the objects of a scene; set by the host.
        public static Action<string> SceneBuilder;

        // The scenes of the build, in build-index order.
        public static void SetBuildScenes(params string[] names)
        {
            s_buildScenes.Clear();
            s_buildScenes.AddRange(names);
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        public static void LoadScene(string sceneName)
        {
            s_pending.Add(new Scene(sceneName, s_buildScenes.IndexOf(sceneName)));
            if (!PlayerLoop.InFrame)
            {
                ProcessPendingLoad();
            }
        }

        internal static void ProcessPendingLoad()
        {
            while (s_pending.Count > 0)
            {
                Scene scene = s_pending[0];
                s_pending.RemoveAt(0);
                Load(scene);
            }
        }

        private static void Load(Scene scene)
        {
            Debug.Log("Loading scene " + scene.name);
            foreach (GameObject root in PlayerLoop.RootObjects())
            {
                if (!root.m_dontDestroyOnLoad)
                {
                    PlayerLoop.DestroyNow(root);
                }
            }
            s_active = scene;
            Action<string> builder = SceneBuilder;
            if (builder != null)
            {
                try
                {
                    builder(scene.name);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            PlayerLoop.Broadcast("OnLevelWasLoaded", scene.buildIndex);
        }

        internal static void ResetState()
        {
            s_pending.Clear();
            s_active = new Scene(string.Empty, -1);
        }
    }
}
