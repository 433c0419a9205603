/*
 * Scene object holding the loader objects, per-scene loader settings and per-language logo
 * animations. Lookups return the first matching entry or null. It forwards Unity's level-loaded
 * message through LevelLoadedAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Language;
using UnityEngine;

namespace Scenes
{
    public class ScenesView : MonoBehaviour
    {
        public GameObject Loader;
        public Vector3 DefaultLoaderPosition;
        public BoxCollider LoaderCollider;
        public GameObject LoadingTextObject;

        public Action LevelLoadedAction;

        public List<LoaderSceneData> LoaderData = new List<LoaderSceneData>();
        public List<LoaderAnimationData> LoaderAnimationsData = new List<LoaderAnimationData>();

        private bool _isInitialized;

        public LoaderSceneData GetLoaderSceneData(SceneId scene)
        {
            return LoaderData.FirstOrDefault(c => c.Scene == scene);
        }

        public LoaderAnimationData GetLoaderAnimationData(LangType lang)
        {
            return LoaderAnimationsData.FirstOrDefault(c => c.Lang == lang);
        }

        private void OnEnable()
        {
            // Only the first enable hides the loading text; later enables leave it as the
            // controller set it.
            if (!_isInitialized)
            {
                LoadingTextObject.SetActive(false);
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Unity calls this after a level loads. LevelLoadedAction must be set before any load,
        /// which ScenesController.Initialize does.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            LevelLoadedAction();
        }

        [Serializable]
        public class LoaderSceneData
        {
            public SceneId Scene;
            /// <summary>
            /// When false, the loader is hidden once the scene is initialized.
            /// </summary>
            public bool IsShowed;
            public Vector3 Position;
        }

        [Serializable]
        public class LoaderAnimationData
        {
            public LangType Lang;
            /// <summary>
            /// Seconds waited after starting each word's animation.
            /// </summary>
            public float PauseBetweenWords;
            public List<Animation> Animations = new List<Animation>();
        }
    }
}
