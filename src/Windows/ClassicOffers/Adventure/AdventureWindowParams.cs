/*
 * Adventure offer params carrying only the close callback.
 */
using System;

namespace Windows.ClassicOffers.Adventure
{
    public class AdventureWindowParams : ClassicOfferWindowParams
    {
        public AdventureWindowParams(Action onClose) : base(onClose)
        {
        }
    }
}
