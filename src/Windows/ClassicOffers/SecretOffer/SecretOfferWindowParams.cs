/*
 * Params for the secret offer window; they only pass the close callback to the base.
 */
using System;

namespace Windows.ClassicOffers.SecretOffer
{
    public class SecretOfferWindowParams : ClassicOfferWindowParams
    {
        public SecretOfferWindowParams(Action onClose) : base(onClose)
        {
        }
    }
}
