/*
 * A clickable tool button whose left and right clicks each run an action named in the inspector.
 * The action can select the tool through ToolClickedSignal, toggle its sub-tool group, or open a
 * window. ToolsPanel decides the selection and calls Select, which fades the selection highlight
 * in or out. ToolType and SubType tell other components, such as FieldCleaner, what the tool works
 * on.
 */
using DG.Tweening;
using LevelEditor.Windows;
using Utils.Extensions;
using Utils.Signals;
using Zenject;
using UnityEngine;

namespace LevelEditor.Tools
{
    public class Tool : MonoBehaviour
    {
        #region Fields

        [Inject] private readonly Signals.ToolClickedSignal _toolClickedTrigger;
        [Inject] private readonly WindowsManager _windowsManager;

        public ToolType ToolType;
        public string SubType;
        public GameObject Icon;
        
        public bool IsSelected { get; private set; }

        [SerializeField] private tk2dSprite _selectingIcon;
        [SerializeField] private SubTools _subTools;
        
        [SerializeField] private string _leftClickActionType;
        [SerializeField] private string _leftClickActionData;
        [SerializeField] private string _rightClickActionType;
        [SerializeField] private string _rightClickActionData;

        public bool CheckVisitedCells = true;

        private const string SUBTOOLS_ACTION = "OpenSubTools";
        private const string SELECT_ACTION = "SelectTool";
        private const string WINDOW_ACTION = "OpenWindow";

        #endregion
        
        public void Select(bool value)
        {
            if (value == IsSelected) return;

            IsSelected = value;
            
            // Fades the highlight's alpha to 1 or 0 over 0.1 seconds with linear easing.
            DOTween.ToAlpha(() => _selectingIcon.color, color => _selectingIcon.color = color, IsSelected ? 1 : 0, 0.1f)
                .SetEase(Ease.Linear);
        }

        private void Awake()
        {
            // Sets the highlight to gray with full or zero alpha to match IsSelected immediately,
            // without a fade.
            int alpha = IsSelected ? 255 : 0;
            _selectingIcon.color = new Color32(114, 114, 114, (byte) alpha);
        }

        private void OnArrowClick()
        {
            _subTools.Show(!_subTools.IsVisible);
        }

        private void OnMouseOver()
        {
            // Runs every frame while the pointer is over the object. The int cast uses
            // MouseButtonType values as Unity mouse button indices.
            if (Input.GetMouseButtonDown((int)MouseButtonType.Left))
            {
                OnClick(_leftClickActionType, _leftClickActionData);
            }
            if (Input.GetMouseButtonDown((int)MouseButtonType.Right))
            {
                OnClick(_rightClickActionType, _rightClickActionData);
            }
        }

        private void OnClick(string actionType, string actionData)
        {
            // An empty action name gives that button no effect, and unknown names fall through the
            // switch with none either.
            if (string.IsNullOrEmpty(actionType)) return;
            
            switch (actionType)
            {
                case SELECT_ACTION:
                    _toolClickedTrigger.Fire(this);
                    break;
                case SUBTOOLS_ACTION:
                    OnArrowClick();
                    break;
                case WINDOW_ACTION:
                    // The action data must be a WindowType name for the parse to give a window
                    // type.
                    _windowsManager.OpenWindow(actionData.ToEnum<WindowType>());
                    break;
            }
        }
    }
}
