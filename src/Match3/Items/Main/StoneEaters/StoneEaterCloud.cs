/*
 * Shows a cloud with a task icon that pops up, holds for a moment and shrinks away. ShowTask fills
 * the icon from a current task and starts the pop. SetSkin picks the cloud sprite, and Start hides
 * the sprite until it is shown.
 */
using DG.Tweening;
using Models.Roots.Players.Scenes.Match3;
using Scenes.Match3.Tasks;
using Scenes.Modules.TasksPanels;
using System.Collections;
using System.Linq;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Match3.Items.Main.StoneEaters
{
    public class StoneEaterCloud : Utils.MonoBeh
    {
        [Inject]
        private readonly TasksModel _tasksModel;

        [SerializeField]
        private TaskIcon _taskNode;

        [SerializeField]
        private tk2dSprite _sprite;

        public void ShowTask(string taskKey)
        {
            // First throws if no current task has this OriginalKey; the unknown-mode flag is
            // cleared on the Clone result rather than on the task held by the model.
            var originalTask = _tasksModel.CurrentTasks.First(t => t.OriginalKey == taskKey);
            var task = originalTask.Clone();
            task.IsUnknownMode = false;
            _taskNode.Setup(task, currentTask => currentTask.Count);
            CoShow().Execute(this);
        }

        public void SetSkin(string skin)
        {
            switch (skin)
            {
                case "normal":
                    _sprite.SetSprite("cloud_th_usual");
                    break;
                case "meta":
                    _sprite.SetSprite("cloud_th_meta");
                    break;
            }
        }

        private void Start()
        {
            _sprite.gameObject.SetActive(false);
        }

        private IEnumerator CoShow()
        {
            _sprite.transform.localScale = new Vector3(0f, 0f, 1f);
            _sprite.gameObject.SetActive(true);
            _sprite.transform.DOScale(1f, 0.4f).SetEase(DG.Tweening.Ease.OutBack);
            // The cloud grows to full size over 0.4 s, stays until 1.5 s after the start, then
            // shrinks over 0.3 s and is hidden when that tween completes.
            yield return new WaitForSeconds(1.5f);
            _sprite.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(DG.Tweening.Ease.InBack)
                .OnComplete(() => { _sprite.gameObject.SetActive(false); });
        }
    }
}
