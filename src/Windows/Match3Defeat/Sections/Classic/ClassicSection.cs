/*
 * Classic defeat section. After the shared Initialize stores the params, it creates a tasks panel
 * from a serialized factory, places it under its parent and shows each task's remaining count.
 */
namespace Windows.Match3Defeat.Sections.Classic
{
    using Scenes.Modules.TasksPanels;
    using UnityEngine;
    using Utils.Extensions;
    using Utils.Factories;
    using Utils.Layers;
    
    public class ClassicSection : Section
    {
        [SerializeField] private MonoFactory _tasksPanelsFactory;
        [SerializeField] private Transform _taskPanelParentTransform;
        
        
        public override void Initialize(Match3DefeatWindowParams @params)
        {
            base.Initialize(@params);
            
            var tasksPanel = _tasksPanelsFactory.Create<TasksPanel>();
            tasksPanel.transform.UnderTransform(_taskPanelParentTransform).ToLocalZero().ToOneScale();
            tasksPanel.Setup(_params.Tasks, TaskPanelType.RemainingCount);

            // Runs after Setup, so children that Setup adds are put on the Windows layer too.
            tasksPanel.gameObject.SetLayerRecursively(LayerId.Windows);
        }
    }
}
