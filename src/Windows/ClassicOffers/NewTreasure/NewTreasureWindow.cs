/*
 * New-treasure offer window; the classic offer base does the work, and this only supplies
 * ProductId.NewTreasure.
 */
using Purchasing.Products;

namespace Windows.ClassicOffers.NewTreasure
{
    public class NewTreasureWindow : ClassicOfferWindow<NewTreasureWindowParams>
    {
        #region ClassicOfferWindow implementation

        protected override ProductId ProductId => ProductId.NewTreasure;

        #endregion
    }
}
