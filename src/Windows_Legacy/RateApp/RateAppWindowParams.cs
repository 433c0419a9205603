/*
 * Carries an optional action that RateAppWindow invokes in OnClose.
 */
namespace Windows_Legacy.RateApp {
    using System;
    
    public class RateAppWindowParams : BaseWindowParams {
        public Action Callback;

        public RateAppWindowParams(Action callback) {
            Callback = callback;
        }
    }
}
