/*
 * Grants coins equal to the inherited field's value on the get-button click; an empty field grants
 * 0.
 */
using Coins;
using Zenject;
using Currency;

namespace DevTools.Menu {
    public class CoinsController : BalanceController {
        [Inject] ICoinsController _coinsController;

        protected override void OnGetButtonClick() {
            base.OnGetButtonClick();
            _coinsController.IncreaseCoinsCount(_count.GetValue());
        }
    }
}
