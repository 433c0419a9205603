/*
 * Base for bottom-panel buttons. SetActive swaps the active and inactive objects and notifies
 * ButtonStateChangedAction, and Start runs the subclass's UpdateState once.
 */
using System;
using UnityEngine;

namespace BottomPanel
{
    public abstract class BaseButton : MonoBehaviour
    {
        public Action ButtonStateChangedAction;

        [SerializeField]
        protected GameObject _active;

        [SerializeField]
        protected GameObject _inactive;

        /// <summary>
        /// Starts true, so a subclass that calls SetActive only on change skips its first call when
        /// the button is already available.
        /// </summary>
        protected bool _isActive = true;
        public bool IsHidden
        {
            // Hidden means the button is inactive and has no inactive-state object to show.
            get { return !_isActive && _inactive == null; }
        }

        public void SetActive(bool value)
        {
            _isActive = value;
            if (_active != null)
            {
                _active.SetActive(value);
            }
            if (_inactive != null)
            {
                _inactive.SetActive(!value);
            }
            if (ButtonStateChangedAction != null)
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
