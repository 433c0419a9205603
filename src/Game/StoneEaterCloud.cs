/*
 * Speech cloud that pops up to show one task target. ShowTask finds the current target with the
 * given key, clones it with unknown mode turned off, shows it in the task node and runs a
 * scale-in, hold and scale-out animation. SetSkin chooses the cloud sprite, and Start hides the
 * sprite until it is first shown.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using Game.Task;
using UnityEngine;
using Zenject;

namespace Game
{
    public class StoneEaterCloud : MonoBehaviour
    {
        [Inject]
        private ITaskController _taskController;

        [SerializeField]
        private TaskPanelNode _taskNode;

        [SerializeField]
        private tk2dSprite _sprite;

        public void ShowTask(string taskKey)
        {
            // First throws if no current target has this key.
            var taskTarget = _taskController.CurrentTargets.First(t => t.Key == taskKey);
            // IsUnknownMode is switched off on the clone rather than on the target held by the
            // task controller.
            var cloneTarget = taskTarget.Clone();
            cloneTarget.IsUnknownMode = false;
            _taskNode.Initialize(cloneTarget);

            StartCoroutine(ShowCoroutine());
        }

        public void SetSkin(string skin)
        {
            // An unrecognised skin name leaves the current sprite unchanged.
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

        /// <summary>
        /// Pops in over 0.4 s, and 1.5 s after the pop starts it shrinks over 0.3 s and hides. The
        /// z scale stays 1 throughout.
        /// </summary>
        private IEnumerator ShowCoroutine()
        {
            _sprite.transform.localScale = new Vector3(0f, 0f, 1f);
            _sprite.gameObject.SetActive(true);
            _sprite.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(1.5f);

            _sprite.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _sprite.gameObject.SetActive(false);
            });
        }
    }
}
