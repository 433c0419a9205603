/*
 * Shows one level target as a sprite with a remaining count, which turns into an animated check
 * mark when it reaches zero. Initialize stores the target, sets the count and subscribes to the
 * target's unknown-mode change. DecreaseCount, called as each flying item lands, and IncreaseCount
 * and SetCount then adjust the count. While the target is in unknown mode the count text is
 * hidden. Leaving unknown mode shrinks the node, swaps its graphics and grows it back.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Game
{
    public class TaskPanelNode : MonoBehaviour
    {
        [Inject]
        protected ITaskGraphicsController _taskGraphicsController;

        [SerializeField]
        protected tk2dSprite _sprite;

        [SerializeField]
        protected TextMeshController _countText;

        [SerializeField]
        protected GameObject _checkMark;

        /// <summary>
        /// The displayed count is tracked here, separate from the target's Quantity.
        /// </summary>
        private int _count;
        protected LevelTarget _data;
        
        public LevelTarget Data => _data;

        public virtual void Initialize(LevelTarget data)
        {
            _data = data;

            // A quantity of zero or less hides the count text and leaves _count unchanged.
            if (data.Quantity > 0)
            {
                _count = data.Quantity;
                _countText.SetText(data.Quantity.ToString());
            }
            else
            {
                _countText.gameObject.SetActive(false);
            }

            // Score targets centre their count text at x 0, and other types shift it to x 25.
            _countText.transform.localPosition = _countText.transform.localPosition.SetX(data.Type == Task.TaskType.Score ? 0 : 25);

            UpdateGraphics();
            _data.OnUnknownModeChanged += UnknownModeChanged;
        }

        public void DecreaseCount()
        {
            // Complete runs only when the count lands exactly on zero. For example, a count of 3
            // needs three landings before the check mark appears.
            _count--;
            _countText.SetText(_count.ToString());

            if (_count == 0)
            {
                Complete();
            }
        }

        public void IncreaseCount(int value)
        {
            // From zero, the completed look is undone before adding. For example, count 0 plus 2
            // shows the text "2" and hides the check mark.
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
            // Visibility is set directly from the new value, and reaching zero also replays the
            // check-mark pop.
            _countText.gameObject.SetActive(_count > 0);
            _checkMark.gameObject.SetActive(_count == 0);
            if (_count == 0)
            {
                Complete();
            }
        }

        public void Complete()
        {
            _countText.gameObject.SetActive(false);
            _checkMark.gameObject.SetActive(true);
            // The check mark starts at scale zero and grows to full size over 0.3s, with OutBack
            // overshooting slightly.
            _checkMark.transform.localScale = Vector3.zero;
            _checkMark.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        private void UpdateGraphics()
        {
            _sprite.SetSprite(_taskGraphicsController.GetSpriteName(_data));
            _countText.gameObject.SetActive(!_data.IsUnknownMode);
        }

        private void UnknownModeChanged(bool value)
        {
            // Entering unknown mode swaps the graphics at once, while leaving it runs the animated
            // swap.
            if (value)
            {
                UpdateGraphics();
            }
            else
            {
                StartCoroutine(SwitchingFromUnknownModeCoroutine());
            }
        }

        private IEnumerator SwitchingFromUnknownModeCoroutine()
        {
            // The node shrinks in x and y with z kept at 1. The wait matches the 0.3s tween, so
            // the sprite changes while the node is at zero size and then grows back.
            gameObject.transform.DOScale(new Vector3(0, 0, 1), 0.3f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.3f);

            UpdateGraphics();

            gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
