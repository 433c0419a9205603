/*
 * Abstract button that shows either an active or an inactive object and notifies a listener
 * whenever its state is set. Subclasses decide the state in UpdateState, which runs once at Start.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.BottomPanel
{
    public abstract class BaseButton : MonoBehaviour
    {
        public System.Action ButtonStateChangedAction;

        [SerializeField]
        protected GameObject _active;
        [SerializeField]
        protected GameObject _inactive;

        protected bool _isActive = true;

        public bool IsHidden
        {
            // Hidden means inactive with no inactive object assigned, so nothing of the button is
            // shown.
            get { return !_isActive && _inactive == null; }
        }

        public void SetActive(bool value)
        {
            _isActive = value;
            if(_active != null)
            {
                _active.SetActive(value);
            }
            if(_inactive != null)
            {
                _inactive.SetActive(!value);
            }

            // The listener is notified on every call, even when the value has not changed.
            if(ButtonStateChangedAction != null)
            {
                ButtonStateChangedAction();
            }
        }

        public abstract void UpdateState();

        protected virtual void Start()
        {
            UpdateState();
        }

        protected virtual void OnDestroy()
        {
        }

        protected abstract void OnClick();
    }
}
