/*
 * Shows or hides the single injected selection frame and, when showing it, moves it to this item's
 * position offset by -360 on Z; selecting another item moves the same frame there.
 */
using Utils;
using Utils.Extensions;
using Zenject;

namespace Match3.Items.Components.Selectors
{
    public class Selector : MonoBeh
    {
        [Inject] private SelectorFrame _selectorFrame;

        public void Select(bool value)
        {
            _selectorFrame.SetActive(value);
            
            if (value)
                _selectorFrame.transform.position = transform.position.AddZ(-360);
        }
    }
}
