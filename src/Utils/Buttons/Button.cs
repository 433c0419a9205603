// The game's own scene button base (no file of the project held it), written from its callers: subclasses override
// OnButtonClick, and Initialize/Dispose calling base. The click comes from the tk2d UI item of the button.
using UnityEngine;

namespace Utils.Buttons
{
    /// <summary>
    /// Calls OnButtonClick on each click of its UI item while it lives.
    /// </summary>
    public abstract class Button : MonoBeh
    {
        [SerializeField] private tk2dUIItem _uiItem;

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnClick += OnButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnButtonClick;
        }

        protected abstract void OnButtonClick();
    }
}
