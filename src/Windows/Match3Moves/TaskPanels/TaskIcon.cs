/*
 * Moves-window task icon that shows the count as current over maximum, such as "3/5". When
 * CheckZero receives 0, it shows the check object and hides the number.
 */
using JetBrains.Annotations;
using Scenes.Modules.TasksPanels;

namespace Windows.Match3Moves.TaskPanels
{
    [UsedImplicitly]
    public class TaskIcon : Scenes.Modules.TasksPanels.TaskIcon
    {
        protected override string GetCountString()
        {
            return $"{_countGetter(CurrentTask)}/{CurrentTask.Max}";
        }

        protected override void CheckZero(int count)
        {
            var needShow = count == 0;
            _checkGameObject.SetActive(needShow);
            _countTextMesh.gameObject.SetActive(!needShow);
        }
    }
}
