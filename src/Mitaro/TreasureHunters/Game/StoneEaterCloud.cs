/*
 * Shows a task inside a cloud sprite. ShowTask finds the current target with the given key in the
 * injected task controller, displays a copy of it with IsUnknownMode turned off, and then pops the
 * cloud in, holds it and shrinks it away. SetSkin switches between two cloud sprites, and Start
 * hides the cloud until the first ShowTask.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class StoneEaterCloud : MonoBehaviour
    {
        [Zenject.Inject] private Task.ITaskController _taskController;

        [SerializeField] private TaskPanelNode _taskNode;

        [SerializeField] private tk2dSprite _sprite;

        public void ShowTask(string taskKey)
        {
            // First throws if no current target has this key, so callers must pass a key that is
            // still among CurrentTargets.
            var target = _taskController.CurrentTargets.First(t => t.Key == taskKey);
            // A clone is changed rather than the controller's own target, so turning off
            // IsUnknownMode affects only what this cloud shows.
            var targetToShow = target.Clone();
            targetToShow.IsUnknownMode = false;
            _taskNode.Initialize(targetToShow);

            StartCoroutine(ShowCoroutine());
        }

        public void SetSkin(string skin)
        {
            // Any skin other than the two listed leaves the current sprite as it is.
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

        private IEnumerator ShowCoroutine()
        {
            // Scale starts at zero on X and Y, with Z kept at 1. The pop-in ends at 0.4 s and the
            // shrink starts at 1.5 s and ends at 1.8 s, when the cloud is deactivated.
            _sprite.transform.localScale = new Vector3(0f, 0f, 1f);
            _sprite.gameObject.SetActive(true);
            _sprite.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(1.5f);
            
            _sprite.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f)
                .SetEase(Ease.InBack)
                .OnComplete(() => _sprite.gameObject.SetActive(false));
        }
    }
}
