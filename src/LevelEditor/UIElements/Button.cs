/*
 * Clickable editor button built on tk2d, drawing disabled, normal, hover or pressed sprites from
 * IsActive and Color. Awake hooks the tk2dUIItem pointer events. When Target, ComponentName and
 * MethodName are all set, Awake also binds OnClickAction through reflection to a parameterless
 * method on a component of Target. Redraws are deferred: SetDirty raises a flag and the next
 * Update calls UpdateGraphics. Awake marks the button dirty, so it draws once after start. Through
 * ExecuteInEditMode these callbacks also run in the editor outside play mode.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace LevelEditor.UIElements
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(tk2dUIItem))]
    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Can be assigned from code, but the reflection binding in Awake replaces any earlier
        /// value when the inspector fields are filled.
        /// </summary>
        public Action OnClickAction;

        /// <summary>
        /// While false, every pointer handler returns early and the disabled sprite is shown. After
        /// changing it, call SetDirty so the graphics follow.
        /// </summary>
        public bool IsActive;
        public ButtonColor Color;

        public GameObject Target;
        public string ComponentName;
        public string MethodName;
        /// <summary>
        /// When true, the method search excludes members inherited from base classes of the
        /// component.
        /// </summary>
        public bool DeclaredOnly = true;

        private tk2dBaseSprite _sprite;
        private TextMeshController _title;

        private bool _isDirty;

        /// <summary>
        /// Found lazily on first use and cached. The button must have a child named "Title"
        /// carrying a TextMeshController.
        /// </summary>
        public TextMeshController Title
        {
            get
            {
                if (_title == null)
                {
                    _title = transform.Find("Title").GetComponent<TextMeshController>();
                }

                return _title;
            }
        }

        private tk2dBaseSprite Sprite
        {
            get
            {
                if (_sprite == null)
                {
                    _sprite = transform.Find("Sprite").GetComponent<tk2dBaseSprite>();
                }

                return _sprite;
            }
        }

        /// <summary>
        /// Several changes in one frame lead to a single redraw, on the next Update.
        /// </summary>
        public void SetDirty()
        {
            _isDirty = true;
        }

        private void Update()
        {
            if (!_isDirty)
                return;

            _isDirty = false;
            UpdateGraphics();
        }

        private void Awake()
        {
            var button = GetComponent<tk2dUIItem>();

            button.OnClick += OnClick;
            button.OnHoverOver += OnHoverOver;
            button.OnHoverOut += OnHoverOut;
            button.OnDown += OnDown;
            button.OnUp += OnUp;

            if (Target != null && !string.IsNullOrEmpty(ComponentName) &&
                !string.IsNullOrEmpty(MethodName))
            {
                var components = Target.GetComponents<Component>();
                var realTypes = components.Select(c => c.GetType()).ToList();
                // Matches on the short type name, and the first component with that name wins.
                var type = realTypes.FirstOrDefault(c => c.Name == ComponentName);
                if (type != null)
                {
                    // The two lists share order, so the type's index picks the matching component.
                    var component = components[realTypes.IndexOf(type)];
                    var flags = BindingFlags.NonPublic |
                                BindingFlags.Public |
                                BindingFlags.Instance;

                    if (DeclaredOnly)
                    {
                        flags |= BindingFlags.DeclaredOnly;
                    }

                    MethodInfo method = type.GetMethod(MethodName, flags);

                    // The bound method must take no arguments and return void to fit Action. If
                    // GetMethod finds nothing, CreateDelegate receives null.
                    OnClickAction = (Action) Delegate.CreateDelegate(typeof(Action), component, method);
                }
            }
            
            SetDirty();
        }

        private void UpdateGraphics()
        {
            if (!IsActive)
            {
                Sprite.SetSprite("button_disabled");
                Title.TextMesh.color = new Color32(127, 143, 164, 0xff);
            }
            else
            {
                // Sprite names are built from the lowercased color, e.g. Blue gives
                // "button_blue_normal".
                Sprite.SetSprite("button_" + Color.ToString().ToLower() + "_normal");
                Title.TextMesh.color = new Color32(239, 246, 243, 0xff);
            }
        }


        private void OnClick()
        {
            if (!IsActive)
                return;

            if (OnClickAction != null) 
                OnClickAction();
        }

        private void OnHoverOver()
        {
            if (!IsActive)
                return;

            Sprite.SetSprite($"button_{Color.ToString().ToLower()}_hover");
        }

        private void OnHoverOut()
        {
            if (!IsActive)
                return;

            Sprite.SetSprite($"button_{Color.ToString().ToLower()}_normal");
        }

        private void OnDown()
        {
            if (!IsActive)
                return;

            Sprite.SetSprite($"button_{Color.ToString().ToLower()}_pressed");
        }

        private void OnUp()
        {
            if (!IsActive)
                return;

            Sprite.SetSprite($"button_{Color.ToString().ToLower()}_normal");
        }

        /// <summary>
        /// Each value's lowercased name must have matching "_normal", "_hover" and "_pressed"
        /// sprites.
        /// </summary>
        public enum ButtonColor
        {
            Blue,
            Green,
            Black,
            Orange,
            Purple,
            Red,
            Yellow
        }
    }
}
