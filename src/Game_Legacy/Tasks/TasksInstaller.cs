/*
 * Registers the task system in Zenject: the tasks manager under its interfaces, the scene's
 * TaskView, the launch signal, a task panel prefab chosen by level type and created under
 * _taskPanelParent, and the icon pool and factory, each as a single instance.
 */
using Zenject;
using Game_Legacy.Tasks.Signals;
using Legacy;
using Scenes;
using Scenes_Legacy;
using Scenes.Match3;
using UnityEngine;
using Utils;

namespace Game_Legacy.Tasks
{
    public class TasksInstaller : MonoInstaller
    {        
        [SerializeField] private Transform _taskPanelParent;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<TasksManager>()
                .AsSingle();
            
            Container.Bind<TaskView>()
                .ToSelf()
                .FromInstance(Finder.Find<TaskView>())
                .AsSingle();
            
            Container.DeclareSignal<FlyingTaskIconRunSignal>();
			
            // Match3 scene params are read during binding, so they must be set before this
            // installer runs; MetaworldV2 levels get their own panel prefab, and all others get
            // the standard one.
            string prefabName = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3).LevelType != LevelType.MetaworldV2 ? "TaskPanel" : "MetaworldV2TaskPanel";

            Container.Bind<TaskPanel>()
                .ToSelf()
                .FromComponentInNewPrefabResource($"Game/Tasks/{prefabName}")
                .UnderTransform(_taskPanelParent)
                .AsSingle();
            
            Container.Bind<FlyingTaskIconPool>()
                .ToSelf()
                .AsSingle();
            
            Container.Bind<FlyingTaskIconFactory>()
                .ToSelf()
                .AsSingle();
        }
    }
}
