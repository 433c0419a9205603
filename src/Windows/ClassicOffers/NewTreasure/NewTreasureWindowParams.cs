/*
 * Params for the new-treasure window; they only pass the close callback to the base.
 */
using System;

namespace Windows.ClassicOffers.NewTreasure
{
    public class NewTreasureWindowParams : ClassicOfferWindowParams
    {
        public NewTreasureWindowParams(Action onClose) : base(onClose)
        {
        }
    }
}
