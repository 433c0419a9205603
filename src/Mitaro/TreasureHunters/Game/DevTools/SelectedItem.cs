/*
 * Side panel holding the copy of the chosen palette item. SetItem reparents the copy to a fixed
 * local spot and slides the panel in to X 0. Show(false) slides the panel out to X 100 over 0.3 s
 * and destroys the held item after the same delay. Start hides the panel at the outer position,
 * and a tap on the panel asks ItemsEditor to hide it along with the cell grid.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.DevTools.Panels;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.DevTools
{
	public class SelectedItem : MonoBehaviour
	{
		[Inject]
		private ItemsEditor _itemsEditor;
		
		private static readonly Vector3 ITEM_POSITION = new Vector3(-50, -50, -10);

		private const int X_OFF = 100;
		private const int X_ON = 0;
		
		[HideInInspector]
		public Item Item;

		public void SetItem(Item item)
		{
			Item = item;
			item.transform.parent = transform;
			item.transform.localPosition = ITEM_POSITION;
			
			Show(true);
		}
		
		public void Show(bool value)
		{
			if (value)
			{
				gameObject.SetActive(true);
			}
			transform.DOLocalMoveX(value ? X_ON : X_OFF, 0.3f).SetEase(Ease.OutSine);
			if (!value && Item != null)
			{
				Destroy(Item.gameObject, 0.3f);
			}
		}

		private void Start()
		{
			gameObject.SetActive(false);
			transform.localPosition = transform.localPosition.SetX(X_OFF);
		}

		private void OnClick()
		{
			_itemsEditor.SelectedItemOnClick();
		}
	}
}
