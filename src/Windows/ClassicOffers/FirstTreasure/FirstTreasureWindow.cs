/*
 * First-treasure offer window; the classic offer base does the work, and this only supplies
 * ProductId.FirstTreasure.
 */
using Purchasing.Products;

namespace Windows.ClassicOffers.FirstTreasure
{
    public class FirstTreasureWindow : ClassicOfferWindow<FirstTreasureWindowParams>
    {
        #region ClassicOfferWindow implementation

        protected override ProductId ProductId => ProductId.FirstTreasure;

        #endregion
    }
}
