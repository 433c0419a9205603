/*
 * Runs the callback supplied in TutorialWindowParams when the window closes, before the base close
 * logic.
 */
using UnityEngine;

namespace Windows_Legacy.Tutorial
{
    public class TutorialWindow : BaseWindow
    {
        #region Fields

        private TutorialWindowParams _params;

        #endregion

        #region Publics

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // Initialize needs TutorialWindowParams here because OnClose reads _params.
            _params = @params as TutorialWindowParams;
        }

        public override void OnClose()
        {
            if (_params.Callback != null)
            {
                _params.Callback();
            }

            base.OnClose();
        }

        #endregion
    }
}
