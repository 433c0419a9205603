/*
 * Starts the editor scene. Initialize subscribes to the all-modules-initialized signal, publishes
 * SceneInitialized for the level editor and forces landscape-left orientation. When every scene
 * module reports ready, it records the first history step, which gives Undo a base snapshot.
 * Dispose removes the subscription.
 */
using System;
using LevelEditor.History;
using Scenes;
using UnityEngine;
using Zenject;
using Legacy.Common.PostInitialize;
using Scenes_Legacy.Events;

namespace LevelEditor
{
    public class LevelEditorSceneInitializer : IInitializable, IDisposable
    {
        private readonly HistoryManager _historyManager;
        private AllSceneModulesInitialized _allSceneModulesInitialized;

        public LevelEditorSceneInitializer(
            HistoryManager historyManager,
            AllSceneModulesInitialized allSceneModulesInitialized)
        {
            _historyManager = historyManager;
            _allSceneModulesInitialized = allSceneModulesInitialized;
        }

        public void Initialize()
        {
            _allSceneModulesInitialized += OnAllSceneModulesInitialized;

            EventPublisher.Publish(new SceneInitialized(SceneId.LevelEditor));
            
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        public void Dispose()
        {
            _allSceneModulesInitialized -= OnAllSceneModulesInitialized;
        }

        public void OnAllSceneModulesInitialized()
        {
            // This becomes step 0, so IsFirst is true and Undo cannot go before the starting
            // level.
            _historyManager.AddStep();
        }
    }
}
