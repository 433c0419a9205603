/*
 * Base params for offer windows, holding the callback run after a close-button close.
 */
using System;

namespace Windows.ClassicOffers
{
    public class ClassicOfferWindowParams : IWindowParams
    {
        public readonly Action OnClose;
        public ClassicOfferWindowParams(Action onClose)
        {
            OnClose = onClose;
        }
    }
}
