/*
 * Signal fired when the coins shop closes, carrying whether anything was bought.
 */
using Zenject;

namespace Windows.CoinsShop.Signals
{
    public class CoinsShopWindowHasBeenClosed : Signal<CoinsShopWindowHasBeenClosed, bool>
    {
    }
}
