/*
 * Grants crystals equal to the inherited field's value on the get-button click; an empty field
 * grants 0.
 */
using Crystals;
using Zenject;

namespace DevTools.Menu {
    public class CrystalsController : BalanceController {
        [Inject] ICrystalsController _crystalsController;
        
        protected override void OnGetButtonClick() {
            base.OnGetButtonClick();
            _crystalsController.IncreaseCrystalsCount(_count.GetValue());
        }
    }
}
