/*
 * Toggles a menu entry's selected state, fading its selection icon in or out over 0.1 seconds. The
 * optional content object is shown only while the entry is selected.
 */
using DG.Tweening;
using UnityEngine;

namespace LevelEditor.Menu
{
    public class MenuItem : MonoBehaviour
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private tk2dSprite _selectingIcon;

        public bool IsSelected { get; private set; } = false;

        public virtual void Select(bool value)
        {
            // Selecting with the value already held returns early, so no duplicate fade is
            // started.
            if (value == IsSelected)
            {
                return;
            }

            IsSelected = value;

            DOTween.ToAlpha(() => _selectingIcon.color, color => _selectingIcon.color = color, IsSelected ? 1f : 0f, 0.1f)
                .SetEase(Ease.Linear);

            if (_content != null)
            {
                _content.SetActive(value);
            }
        }

        protected void Awake()
        {
            // The alpha comes from the initial state, which is unselected, so the grey icon starts
            // fully transparent.
            int alpha = IsSelected ? 255 : 0;
            _selectingIcon.color = new Color32(114, 114, 114, (byte)alpha);
        }

        protected virtual void OnClick()
        {
            Select(!IsSelected);
        }
    }
}
