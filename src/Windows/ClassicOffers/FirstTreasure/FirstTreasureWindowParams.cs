/*
 * Params for the first-treasure window; they only pass the close callback to the base.
 */
using System;

namespace Windows.ClassicOffers.FirstTreasure
{
    public class FirstTreasureWindowParams : ClassicOfferWindowParams
    {
        public FirstTreasureWindowParams(Action onClose) : base(onClose)
        {
        }
    }
}
