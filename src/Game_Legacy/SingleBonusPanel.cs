/*
 * Panel for one bonus that reads the owned count from the bonus holder after base initialization.
 * It shows that count, or the coin price when none are owned. Showing or hiding the panel also
 * shows or hides the coins panel.
 */
using Scenes.Match3.Bonuses;
using TopPanels.Coins;
using UnityEngine;
using Zenject;

namespace Game_Legacy
{
    public class SingleBonusPanel : BaseBonusPanel
    {
        [Inject]
        private CoinsPanelController _coinsController;

        [Inject]
        private global::Bonuses.IBonusesHolder _bonusesHolder;
        
        [SerializeField]
        private TextMeshController _price;
        [SerializeField]
        private TextMeshController _count;
        [SerializeField]
        private GameObject _priceGroup;
        [SerializeField]
        private GameObject _countGroup;

        public override void Initialize(BonusId bonusId)
        {
            base.Initialize(bonusId);

            var count = _bonusesHolder.GetBonusCount(bonusId);
            // Exactly one group is active: a count of 0 shows the price group, and any positive
            // count shows the count group.
            _priceGroup.SetActive(count == 0);
            _countGroup.SetActive(count > 0);
            
            if (count > 0)
            {
                _count.SetText(count.ToString());
            }
            else
            {
                // The price text is only set when the price group is the one shown.
                _price.SetText(_bonusesHolder.GetBonusPrice(bonusId).ToString());
            }
        }

        public override void Show(bool value)
        {
            base.Show(value);
            // The coins panel follows the panel's visibility, so the balance is on screen whenever
            // a price may be shown.
            _coinsController.Show(value, false);
        }
    }
}
