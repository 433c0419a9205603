/*
 * Speech cloud that shows one task. ShowTask finds the task by its original key and shows a clone
 * in the panel node. It then pops the cloud sprite up, holds it and shrinks it away. SetSkin swaps
 * the cloud sprite, and Start hides the cloud until the first ShowTask.
 */
using DG.Tweening;
using Game_Legacy.Tasks;
using System.Collections;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Game_Legacy
{
    public class StoneEaterCloud : MonoBehaviour
    {
        #region Injectable variables

        [Inject]
        private ITasksManager _tasksManager;
        #endregion

        #region Inspector variables
        [SerializeField]
        private TaskPanelNode _taskNode = null;
        [SerializeField]
        private tk2dSprite _sprite = null;
        #endregion

        public void ShowTask(string taskKey)
        {
            // First throws InvalidOperationException if no task has this OriginalKey.
            Task task = _tasksManager.Tasks.First(t => t.OriginalKey == taskKey);

            Task uknownTask = task.Clone();
            // The change is made on the clone, so the managed task's IsUnknownMode keeps its
            // value.
            uknownTask.IsUnknownMode = false;

            _taskNode.Initialize(uknownTask);

            StartCoroutine(ShowCoroutine());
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
                // Any other skin name leaves the current sprite unchanged.
                default:
                    break;
            }
        }

        #region Mono

        private void Start()
        {
            _sprite.gameObject.SetActive(false);
        }

        #endregion

        #region ShowCoroutine

        private IEnumerator ShowCoroutine()
        {
            // Scale starts at zero on x and y, with z kept at 1, so the grow tween pops the cloud
            // in from nothing.
            _sprite.transform.localScale = new Vector3(0f, 0f, 1f);
            _sprite.gameObject.SetActive(true);

            _sprite.transform.DOScale(1f, 0.400f).SetEase(Ease.OutBack);
            // The 1.5 s wait starts with the 0.4 s grow, so the cloud stays fully shown for about
            // 1.1 s before the 0.3 s shrink.
            yield return new WaitForSeconds(1.5f);

            _sprite.transform.DOScale(new Vector3(0f, 0f, 1f), 0.300f).SetEase(Ease.InBack).OnComplete(() => 
            {
                _sprite.gameObject.SetActive(false);
            });
        }

        #endregion
    }
}
