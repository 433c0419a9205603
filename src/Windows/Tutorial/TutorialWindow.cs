/*
 * Shows a tutorial window and calls the caller's callback when it closes, before the base close
 * runs.
 */
using System;

namespace Windows.Tutorial
{
    public class TutorialWindow : BaseWindow
    {
        private TutorialWindowParams _params;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            // The as cast leaves _params null for any other params type, and OnClose then fails on
            // it, so callers must pass TutorialWindowParams.
            _params = @params as TutorialWindowParams;
        }
        public override void OnClose()
        {
            if(_params.Callback != null)
            {
                _params.Callback();
            }
            
            base.OnClose();
        }
    }
    
    public class TutorialWindowParams : BaseWindowParams
	{
		public Action Callback;

		public TutorialWindowParams(Action callback)
		{
			Callback = callback;
		}
	}
}
