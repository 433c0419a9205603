/*
 * Bonus panel that also shows either the owned count or the coin price, and toggles the clouds and
 * the coins panel along with itself.
 */
using Game.Bonuses;
using Game.Bonuses.Events;
using TopPanels.Coins;
using UnityEngine;
using Zenject;
using Bonuses;

namespace Game
{
    public class SingleBonusPanel : BaseBonusPanel
    {
        [Inject]
        private CoinsPanelController _coinsController;
        [Inject]
        private IBonusesController _bonusesController;
        [SerializeField]
        private TextMeshController _price;
        [SerializeField]
        private TextMeshController _count;
        [SerializeField]
        private GameObject _priceGroup;
        [SerializeField]
        private GameObject _countGroup;
        [SerializeField]
        private GameObject _clouds;

		public override void Initialize(BonusType bonusType)
		{
			base.Initialize(bonusType);
		    var count = _bonusesController.GetBonusCount(bonusType);
		    // With a count above zero, only the count shows; at zero, only the price shows, taken
		    // from the bonuses controller.
		    _priceGroup.SetActive(count == 0);
            _countGroup.SetActive(count > 0);
		    if (count > 0)
            {
                _count.SetText(count.ToString());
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
            // The coins panel follows this panel's visibility; the second argument is passed as
            // false on every call here.
            _coinsController.Show(value, false);
        }
    }
}
