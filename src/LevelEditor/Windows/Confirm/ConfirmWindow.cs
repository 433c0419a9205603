/*
 * Shows the question from ConfirmWindowParams and reports the answer through its callback. OK
 * gives true and the close button gives false; both then close the window.
 */
using System;
using UnityEngine;

namespace LevelEditor.Windows.Confirm
{
    public class ConfirmWindow : Window
    {
        [SerializeField]
        private TextMeshController _text;

        private ConfirmWindowParams _params;

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            _params = @params as ConfirmWindowParams;

            _text.SetText(_params.Question);
        }

        public override void OnCloseButtonClick()
        {
            _params.Callback.Invoke(false);
            base.OnCloseButtonClick();
        }

        private void OnOkClick()
        {
            _params.Callback.Invoke(true);
            // Calling the base close directly keeps this class's override from also invoking the
            // callback with false.
            base.OnCloseButtonClick();
        }
    }


    public class ConfirmWindowParams : WindowParams
    {
        public string Question;
        public Action<bool> Callback;
        public ConfirmWindowParams(string question, Action<bool> callback)
        {
            Question = question;
            Callback = callback;
        }
    }
}
