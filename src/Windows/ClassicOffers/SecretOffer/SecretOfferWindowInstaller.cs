/*
 * Registers the secret offer window under WindowId.SecretOffer with the classic offer installer.
 */
namespace Windows.ClassicOffers.SecretOffer
{
    public class SecretOfferWindowInstaller : ClassicOfferWindowInstaller<SecretOfferWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.SecretOffer;
    }
}
