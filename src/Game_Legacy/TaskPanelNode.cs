/*
 * A panel entry that shows a task's sprite and remaining count, pops a check mark on completion,
 * and swaps graphics when the task's unknown mode changes. Initialize must run first: it stores
 * the task, seeds the private counter and subscribes to the mode event. The count methods after
 * that change only that counter and its text, never the Task's RemainingCount.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
    [Serializable]
    public class TaskPanelNode : MonoBehaviour
    {
        [SerializeField] protected tk2dSprite _sprite;
        [SerializeField] protected TextMeshController _countText;
        [SerializeField] protected GameObject _checkMark;
        
        /// <summary>
        /// The displayed remaining amount; Initialize sets it only when the task has something
        /// left.
        /// </summary>
        private int _count;
        protected Task _data;
        
        public Task Data => _data;

        public virtual void Initialize(Task data)
        {
            _data = data;
            if (data.RemainingCount > 0)
            {
                _count = data.RemainingCount;
                _countText.SetText(data.RemainingCount.ToString());
            }
            else
            {
                _countText.gameObject.SetActive(false);
            }
            // Score tasks keep their text at x 0; all others place it at x 25.
            _countText.transform.localPosition = _countText.transform.localPosition.SetX(data.TaskId == Scenes.Match3.Tasks.TaskId.Score
                ? 0
                : 25);
            // This runs after the branch above, so the text's visibility ends up set by the
            // unknown mode alone.
            UpdateGraphics();
            _data.OnUnknownModeChanged += UnknownModeChanged;
        }

        public void DecreaseCount()
        {
            _count--;
            _countText.SetText(_count.ToString());

            // Only the step that lands exactly on zero triggers Complete.
            if (_count == 0)
            {
                Complete();
            }
        }

        public void IncreaseCount(int value)
        {
            // Coming back from zero undoes Complete: the text reappears and the mark hides, so 0
            // plus 2 shows "2".
            if (_count == 0)
            {
                _countText.gameObject.SetActive(true);
                _checkMark.gameObject.SetActive(false);
            }
            _count += value;
            _countText.SetText(_count.ToString());
        }

        public void SetCount(int value)
        {
            _count = value;
            _countText.SetText(_count.ToString());

            _countText.gameObject.SetActive(_count > 0);
            _checkMark.gameObject.SetActive(_count == 0);

            // A zero count replays the check mark pop even if the mark was already showing.
            if (_count == 0)
            {
                Complete();
            }
        }

        public void Complete()
        {
            _countText.gameObject.SetActive(false);
            _checkMark.gameObject.SetActive(true);
            _checkMark.transform.localScale = Vector3.zero;
            _checkMark.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        protected virtual void UpdateGraphics()
        {
            _sprite.SetSprite(_data.GetSpriteName());
            _countText.gameObject.SetActive(!_data.IsUnknownMode);
        }

        private void UnknownModeChanged(bool value)
        {
            if (value)
            {
                UpdateGraphics();
            }
            else
            {
                StartCoroutine(CoSwitchFromUnknownMode());
            }
        }
        
        private IEnumerator CoSwitchFromUnknownMode()
        {
            // Shrinks the node to nothing over 0.3 s, swaps graphics while it is invisible, then
            // grows it back; the z scale stays at 1.
            gameObject.transform.DOScale(new Vector3(0, 0, 1), 0.3f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.3f);
            UpdateGraphics();
            gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
