/*
 * Holds the optional action that RateAppWindow runs when it closes.
 */
using System;

namespace Windows {
    public class RateAppWindowParams : BaseWindowParams
    {
        public Action Callback;

        public RateAppWindowParams(Action callback) {
            Callback = callback;
        }
    }
}
