// Stand-in for 2D Toolkit (tk2d): the UI items. tk2dUIItem raises its events from the engine stand-in's input,
// which sends OnMouseDown / OnMouseUp / OnMouseUpAsButton to the clicked object: OnMouseDown raises OnDown;
// OnMouseUp (the press ends) raises OnUp then OnRelease; OnMouseUpAsButton (released over the item) raises
// OnClick then OnClickUIItem, then sends SendMessageOnClickMethodName (with the item as argument) to
// sendMessageTarget when the inspector set both; OnMouseDown sends SendMessageOnDownMethodName the same way.
// OnMouseEnter / OnMouseExit (the pointer comes onto / leaves the item) raise OnHoverOver / OnHoverOut.
// A disabled item raises nothing. tk2dUIToggleButton flips IsOn on each click of its
// item (its own object's tk2dUIItem, added when missing) and raises OnToggle whenever IsOn changes.
// tk2dUIScrollableArea keeps its lengths and a 0..1 Value, and a set Value moves its contentContainer up by that share of
// the length that lies out of view (vertical scrolling); tk2dUIManager.Instance is made on first use and
// gives the main camera for any control; tk2dUITweenItem and tk2dUIMask only carry their enabled/active state.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action OnHoverOver;
    public event Action OnHoverOut;
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = string.Empty;
    public string SendMessageOnDownMethodName = string.Empty;

    private bool _pressed;

    private void OnMouseDown()
    {
        if (!enabled)
        {
            return;
        }
        _pressed = true;
        if (OnDown != null)
        {
            OnDown();
        }
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnDownMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnDownMethodName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnMouseUp()
    {
        if (!_pressed)
        {
            return;
        }
        _pressed = false;
        if (OnUp != null)
        {
            OnUp();
        }
        if (OnRelease != null)
        {
            OnRelease();
        }
    }

    private void OnMouseEnter()
    {
        if (enabled && OnHoverOver != null)
        {
            OnHoverOver();
        }
    }

    private void OnMouseExit()
    {
        if (enabled && OnHoverOut != null)
        {
            OnHoverOut();
        }
    }

    private void OnMouseUpAsButton()
    {
        if (!enabled)
        {
            return;
        }
        if (OnClick != null)
        {
            OnClick();
        }
        if (OnClickUIItem != null)
        {
            OnClickUIItem(this);
        }
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class tk2dUIToggleButton : MonoBehaviour
{
    public event Action<tk2dUIToggleButton> OnToggle;

    [SerializeField] private bool _isOn;
    private tk2dUIItem _uiItem;

    public bool IsOn
    {
        get { return _isOn; }
        set
        {
            if (_isOn == value)
            {
                return;
            }
            _isOn = value;
            if (OnToggle != null)
            {
                OnToggle(this);
            }
        }
    }

    private void OnEnable()
    {
        if (_uiItem == null)
        {
            _uiItem = GetComponent<tk2dUIItem>() ?? gameObject.AddComponent<tk2dUIItem>();
        }
        _uiItem.OnClick += Toggle;
    }

    private void OnDisable()
    {
        if (_uiItem != null)
        {
            _uiItem.OnClick -= Toggle;
        }
    }

    private void Toggle()
    {
        IsOn = !IsOn;
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField] private float _contentLength;
    [SerializeField] private float _visibleAreaLength;
    [SerializeField] private float _value;

    public GameObject contentContainer;

    public float ContentLength
    {
        get { return _contentLength; }
        set { _contentLength = value; }
    }

    public float VisibleAreaLength
    {
        get { return _visibleAreaLength; }
        set { _visibleAreaLength = value; }
    }

    // The scroll position, 0 (start) to 1 (end).
    public float Value
    {
        get { return _value; }
        set
        {
            _value = Mathf.Clamp01(value);
            if (contentContainer != null)
            {
                Vector3 position = contentContainer.transform.localPosition;
                position.y = Mathf.Max(0f, _contentLength - _visibleAreaLength) * _value;
                contentContainer.transform.localPosition = position;
            }
        }
    }
}

public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager s_instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                var go = new GameObject("tk2dUIManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<tk2dUIManager>();
            }
            return s_instance;
        }
    }

    public Camera GetUICameraForControl(GameObject go)
    {
        return Camera.main;
    }
}

public class tk2dUITweenItem : MonoBehaviour
{
}

public class tk2dUIMask : MonoBehaviour
{
}
