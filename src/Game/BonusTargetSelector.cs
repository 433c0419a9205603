/*
 * Highlights the field items a Rhombus or CrossLines bonus would hit by placing pooled Backlights
 * over them. SetBonusType must come before Select, because Select picks the shape from the stored
 * type. Backlights taken from the pool are kept in a list and reused on later selections; surplus
 * ones are hidden and kept. TurnOff hides them all and clears the active flag that callers check.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using UnityEngine;
using Zenject;

namespace Game
{
	public class BonusTargetSelector : IBonusTargetSelector
	{
		#region [INSPECTOR]
		[Inject]
		private readonly IFieldModel _fieldModel;
		
		[Inject]
		private readonly BacklightPool _backlightPool;
		#endregion

		private BonusType _bonusType;
		private bool _isActive;
		private BaseItem _currentItem;

		private List<Backlight> _currentBacklights = new List<Backlight>();

		public void SetBonusType(BonusType bonusType)
		{
			_bonusType = bonusType;
		}

		public void SelectCentralItem()
		{
			var centralItem = GetCentralItem();
			Select(centralItem);
		}

		public void Select(BaseItem centralItem)
		{
			_currentItem = centralItem;
			var items = new List<BaseItem>();
			// Other bonus types leave the list empty, so every held backlight is hidden, yet the
			// selector is still marked active.
			switch (_bonusType)
			{
				case BonusType.Rhombus:
					items = _fieldModel.GetRhombus(centralItem);
					break;
				case BonusType.CrossLines:
					items = _fieldModel.GetVerticalLine(centralItem);
					items.AddRange(_fieldModel.GetHorizontalLine(centralItem));
					break;
			}

			// An item returned by both line calls is highlighted only once.
			items = items.Distinct().ToList();

			int backlightCount = -1;

			for (var i = 0; i < items.Count; i++)
			{
				if (i >= _currentBacklights.Count)
				{
					_currentBacklights.Add(_backlightPool.GetInstance());
				}
				_currentBacklights[i].transform.position = items[i].transform.position.AddZ(-100);
				_currentBacklights[i].Show(true, i, items.Count);
				backlightCount = i;
			}

			// Turns the last used index into the count used. With 5 items and 9 held backlights,
			// indices 5 to 8 are hidden.
			backlightCount++;
			for (; backlightCount < _currentBacklights.Count; backlightCount++)
			{
				_currentBacklights[backlightCount].Show(false);
			}

			_isActive = true;
		}

		public void TurnOff()
		{
			foreach (var backlight in _currentBacklights)
			{
				backlight.Show(false);
			}
			_isActive = false;
		}

		public bool IsActive()
		{
			return _isActive;
		}

		public BaseItem GetCurrentItem()
		{
			return _currentItem;
		}

		private BaseItem GetCentralItem()
		{
			int centralX = 4;
			int centralY = 4;

			var cell = _fieldModel.GetCell(centralX, centralY);

			if (IsValidItem(cell))
				return cell.Item;

			// Scans squares of radius 1 to 3 around (4, 4), column by column, and returns the
			// first targetable item; returns null if none is found.
			for (var i = 1; i < 4; i++)
			{
				for (int x = centralX - i; x <= centralX + i; x++)
				{
					for (int y = centralY - i; y <= centralY + i; y++)
					{
						cell = _fieldModel.GetCell(x, y);
						if (IsValidItem(cell))
							return cell.Item;
					}
				}
			}

			return null;
		}

        private bool IsValidItem(Cell cell)
        {
            return cell.Item != null && !cell.IsAnyHole() && cell.Item.HasProperty(ItemProperty.Targetable);
        }
    }
}
