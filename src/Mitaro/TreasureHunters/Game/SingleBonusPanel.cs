/*
 * Bonus panel that shows either how many of a bonus the player owns or its coin price. Showing or
 * hiding the panel also shows or hides the clouds and the coins panel.
 */
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.TopPanels.Coins;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
	public class SingleBonusPanel : BaseBonusPanel
	{
		[Inject] CoinsPanelController _coinsController;
		[Inject] IBonusesController _bonusesController;

		[SerializeField] TextMeshController _price;
		[SerializeField] TextMeshController _count;
		[SerializeField] GameObject _priceGroup;
		[SerializeField] GameObject _countGroup;
		
		[SerializeField] GameObject _clouds;

		public override void Initialize(BonusType bonusType)
		{
			base.Initialize(bonusType);
			
			var bonusCount = _bonusesController.GetBonusCount(bonusType);
			// Exactly one group is visible: a count of 0 shows the price, and any count above 0
			// shows the count. Only the visible text is updated.
			_priceGroup.SetActive(bonusCount == 0);
			_countGroup.SetActive(bonusCount > 0);
			if (bonusCount > 0)
			{
				_count.SetText(bonusCount.ToString());
			}
			else
			{
				_price.SetText(_bonusesController.GetBonusPrice(bonusType).ToString());
			}

		}

		public override void Show(bool value)
		{
			base.Show(value);

			_clouds.SetActive(value);
			// The coins panel follows the panel's visibility, with false passed as Show's second
			// argument.
			_coinsController.Show(value, false);
		}
	}
}
