/*
 * Task icon variant for the defeat window. It hides the count text after base setup and shows the
 * check object for finished tasks or the cross object for unfinished ones.
 */
namespace Windows.Match3Defeat.TaskPanels
{
    using System;
    using Match3.Tasks;
    using Scenes.Modules.TasksPanels;
    using UnityEngine;
    
    public class TaskIcon : Scenes.Modules.TasksPanels.TaskIcon
    {
        [SerializeField] private GameObject _crossGameObject;
        
        
        public override void Setup(CurrentTask currentTask, Func<CurrentTask, int> countGetter)
        {
            base.Setup(currentTask, countGetter);

            _countTextMesh.gameObject.SetActive(false);
            
            // Only a remaining count of exactly zero counts as done; any other value shows the
            // cross.
            var isReady = currentTask.RemainingCount == 0;
            _checkGameObject.SetActive(isReady);
            _crossGameObject.SetActive(!isReady);
        }
    }
}
