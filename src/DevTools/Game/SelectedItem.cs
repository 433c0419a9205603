/*
 * Holds and shows the item being placed. SetItem parents the copy under this panel at a fixed
 * local offset and slides the panel in; Show(false) slides it back out over 0.3 seconds and
 * destroys the held copy after the same delay, so the copy vanishes as the slide ends.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace DevTools.Game
{
    public class SelectedItem : MonoBehaviour
    {
        [Inject]
        private ItemsEditor _itemsEditor;

        [HideInInspector]
        public Panels.Item Item;

        private static readonly Vector3 ITEM_POSITION = new Vector3(-50, -50, -10);

        const int X_OFF = 100;
        const int X_ON = 0;

        public void SetItem(Panels.Item item)
        {
            Item = item;
            item.transform.parent = transform;
            item.transform.localPosition = ITEM_POSITION;
            Show(true);
        }
        public void Show(bool value)
        {
            if (value)
                gameObject.SetActive(true);
            transform.DOLocalMoveX(value ? X_ON : X_OFF, 0.3f).SetEase(Ease.OutSine);

            if (!value)
            {
                if (Item != null)
                    Destroy(Item.gameObject, 0.3f);
            }
        }

        /// <summary>
        /// Starts inactive and at the X_OFF position, so the first Show(true) slides in from there.
        /// </summary>
        void Start()
        {
            gameObject.SetActive(false);
            transform.localPosition = transform.localPosition.SetX(X_OFF);
        }

        void OnClick()
        {
            _itemsEditor.SelectedItemOnClick();
        }
    }
}
