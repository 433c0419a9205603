/*
 * Registers the BuyProduct handler when the shop window opens and removes it on close, tying the
 * registration to the window's open lifetime.
 */
using Mitaro.TreasureHunters.Windows.MetaworldShop.EventHandlers;

namespace Mitaro.TreasureHunters.Windows.MetaworldShop
{
    public class MetaworldShopWindow : BaseWindow
    {
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            EventSubscriptions.Add<BuyProduct>();
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
            EventSubscriptions.Remove<BuyProduct>();
        }
    }
}
