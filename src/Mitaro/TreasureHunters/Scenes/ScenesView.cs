/*
 * Holds the loader objects and serialized settings that ScenesController reads. Per-scene entries
 * say whether the loader stays visible after loading and where it sits. Per-language entries list
 * the logo word animations and the pause between them. The view also relays Unity's level-loaded
 * message to the action that ScenesController sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Language;
using UnityEngine;

namespace Mitaro.TreasureHunters.Scenes 
{	 
	public class ScenesView : MonoBehaviour
	{
	    [Serializable]
	    public class LoaderSceneData
	    {
	        public SceneId Scene;
	        public bool IsShowed;
	        public Vector3 Position;
	    }
	    
	    [Serializable]
        public class LoaderAnimationData
        {
            public LangType Lang;
            public float PauseBetweenWords;
            public List<Animation> Animations = new List<Animation>();
        }

        public GameObject Loader;
        public Vector3 DefaultLoaderPosition;
        public BoxCollider LoaderCollider;
        public GameObject LoadingTextObject;
        public List<LoaderSceneData> LoaderData = new List<LoaderSceneData>();
        public List<LoaderAnimationData> LoaderAnimationsData = new List<LoaderAnimationData>();

        public Action LevelLoadedAction;
        
        private bool _isInitialized;

        public LoaderSceneData GetLoaderSceneData(SceneId scene)
        {
            // Returns null when no entry matches, and with duplicate entries the first one wins.
            return LoaderData.FirstOrDefault(c => c.Scene == scene);
        }
        
        public LoaderAnimationData GetLoaderAnimationData(LangType lang)
        {
            return LoaderAnimationsData.FirstOrDefault(c => c.Lang == lang);
        }

        private void OnEnable()
        {
            // Only the first enable hides the loading text, so later enables keep whatever state
            // the controller set.
            if (!_isInitialized)
            {
                LoadingTextObject.SetActive(false);
                _isInitialized = true;
            }
        }
        
        private void OnLevelWasLoaded(int level)
        {
            LevelLoadedAction();
        }
    }
}
