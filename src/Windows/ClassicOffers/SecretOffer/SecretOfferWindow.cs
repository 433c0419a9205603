/*
 * Secret offer window; the classic offer base does the work, and this only supplies
 * ProductId.SecretOffer.
 */
using Purchasing.Products;

namespace Windows.ClassicOffers.SecretOffer
{
    public class SecretOfferWindow : ClassicOfferWindow<SecretOfferWindowParams>
    {
        #region ClassicOfferWindow implementation

        protected override ProductId ProductId => ProductId.SecretOffer;

        #endregion
    }
}
