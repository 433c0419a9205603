/*
 * Unity component holding the loader overlay objects and inspector-set lists that ScenesController
 * reads: loader visibility and position per scene, and logo animations per language with a pause
 * between words. Lookups return the first entry matching the scene or language, or null when none
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScenesView : MonoBehaviour
{
	public GameObject Loader;
	public Vector3 DefaultLoaderPosition;
	public BoxCollider LoaderCollider;
	public GameObject LoadingTextObject;
	public Action LevelLoadedAction;

	public List<LoaderSceneData> LoaderData = new List<LoaderSceneData>();
	public List<LoaderAnimationData> LoaderAnimationsData = new List<LoaderAnimationData>();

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

	public LoaderSceneData GetLoaderSceneData(SceneId scene)
	{
		return LoaderData.FirstOrDefault(c => c.Scene == scene);
	}

	public LoaderAnimationData GetLoaderAnimationData(LangType lang)
	{
		return LoaderAnimationsData.FirstOrDefault(c => c.Lang == lang);
	}

	/// <summary>
	/// Unity sends this message after a level loads; it only forwards to LevelLoadedAction.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		LevelLoadedAction();
	}
}
