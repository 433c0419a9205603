/*
 * One task target slot showing an icon, a remaining count and a check mark. Initialize stores the
 * target, shows its quantity and subscribes to its unknown-mode change. DecreaseCount,
 * IncreaseCount and SetCount adjust the private count and swap between count text and check mark,
 * and Complete animates the mark in when the count hits zero. Unknown mode hides the count;
 * leaving it plays a shrink, swap and grow animation.
 */
using System;
using DG.Tweening;
using Mitaro.TreasureHunters.CodeTools;
using Mitaro.TreasureHunters.Game.Task;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class TaskPanelNode : MonoBehaviour
    {
        [Inject] protected ITaskGraphicsController _taskGraphicsController;
        [SerializeField] protected tk2dSprite _sprite;
        [SerializeField] protected TextMeshController _countText;
        [SerializeField] protected GameObject _checkMark;

        private int _count;
        protected LevelTarget _data;

        public LevelTarget Data { get { return _data; } }

        public virtual void Initialize(LevelTarget data)
        {
            _data = data;

            // With a zero quantity the count text is hidden and _count keeps its previous value.
            if (data.Quantity > 0)
            {
                _count = data.Quantity;
                _countText.SetText(data.Quantity.ToString());
            }
            else
                _countText.gameObject.SetActive(false);

            // Score targets keep the count text centred at x 0; every other type shifts it to x
            // 25.
            _countText.transform.localPosition = _countText.transform.localPosition.SetX(data.Type == TaskType.Score ? 0 : 25);

            UpdateGraphics();

            // The node keeps this subscription; no code here removes it.
            _data.OnUnknownModeChanged += UnknownModeChanged;
        }

        /// <summary>
        /// Called by AnimatedTaskItem when a flying icon lands. For example, going from 1 to 0
        /// shows "0" and then calls Complete.
        /// </summary>
        public void DecreaseCount()
        {
            _count--;
            _countText.SetText(_count.ToString());
            if (_count == 0)
                Complete();
        }
        /// <summary>
        /// Coming back from zero undoes what Complete showed: the text returns and the check mark
        /// hides. For example, 0 plus 2 shows "2".
        /// </summary>
        public void IncreaseCount(int value)
        {
            if (_count == 0)
            {
                _countText.gameObject.SetActive(true);
                _checkMark.gameObject.SetActive(false);
            }

            _count += value;
            _countText.SetText(_count.ToString());
        }

        /// <summary>
        /// Sets visibility directly. Zero also calls Complete, which replays the check mark pop-in.
        /// </summary>
        public void SetCount(int value)
        {
            _count = value;
            _countText.SetText(_count.ToString());
            _countText.gameObject.SetActive(_count > 0);
            _checkMark.gameObject.SetActive(_count == 0);

            if (_count == 0)
                Complete();
        }

        /// <summary>
        /// The check mark pops from scale 0 to 1 over 0.3s with an OutBack overshoot.
        /// </summary>
        public void Complete()
        {
            _countText.gameObject.SetActive(false);
            _checkMark.gameObject.SetActive(true);
            _checkMark.transform.localScale = Vector3.zero;
            _checkMark.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        private void UpdateGraphics()
        {
            _sprite.SetSprite(_taskGraphicsController.GetSpriteName(_data));
            _countText.gameObject.SetActive(!_data.IsUnknownMode);
        }

        /// <summary>
        /// Entering unknown mode swaps the graphics at once. Leaving it runs the animated swap.
        /// </summary>
        private void UnknownModeChanged(bool value)
        {
            if (value)
                UpdateGraphics();
            else
                StartCoroutine(SwitchingFromUnknownModeCoroutine());
        }

        /// <summary>
        /// Shrinks X and Y to zero over 0.3s and waits the same 0.3s. It swaps the sprite while the
        /// node is invisible, then grows it back. Z stays at 1.
        /// </summary>
        private System.Collections.IEnumerator SwitchingFromUnknownModeCoroutine()
        {
            gameObject.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.3f);
            UpdateGraphics();
            gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
