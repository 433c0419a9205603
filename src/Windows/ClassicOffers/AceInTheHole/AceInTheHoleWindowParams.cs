/*
 * Offer params carrying only the close callback used by the close button.
 */
using System;

namespace Windows.ClassicOffers.AceInTheHole
{
    public class AceInTheHoleWindowParams : ClassicOfferWindowParams
    {
        public AceInTheHoleWindowParams(Action onClose) : base(onClose)
        {
        }
    }
}
