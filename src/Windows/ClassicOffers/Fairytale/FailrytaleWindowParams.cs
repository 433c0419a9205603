/*
 * Fairytale offer params carrying only the close callback.
 */
using System;

namespace Windows.ClassicOffers.Fairytale
{
    public class FailrytaleWindowParams : ClassicOfferWindowParams
    {
        public FailrytaleWindowParams(Action onClose) : base(onClose)
        {
        }
    }
}
